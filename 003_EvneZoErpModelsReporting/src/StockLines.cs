namespace EvneZo.Erp.Models.Reporting
{
    /// <summary>
    /// One stock listing row for a printed report. Purchase price and value are nullable, so a row
    /// can carry a quantity with no price or value known; quantity is never null. The row holds the
    /// category both as a code and as an integer id, with no link between them in this class.
    /// </summary>
    public class StockLines
    {
        /// <summary>
        /// Gets or sets the category code.
        /// </summary>
        /// <value>
        /// The category code.
        /// </value>
        public string CategoryCode { get; set; }
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        public string Code { get; set; }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the purchase price.
        /// </summary>
        /// <value>
        /// The purchase price.
        /// </value>
        public decimal? PurchasePrice { get; set; }
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public decimal? Value { get; set; }
        /// <summary>
        /// Gets or sets the category identifier.
        /// </summary>
        /// <value>
        /// The category identifier.
        /// </value>
        public int CategoryId { get; set; }
        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        /// <value>
        /// The quantity.
        /// </value>
        public decimal Quantity { get; set; }
    }
}
