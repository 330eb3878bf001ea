/*
 * Holds one purchase order line for a report, with price, quantity and total kept both as display
 * strings and as decimal values.
 */
namespace EvneZo.Erp.Models.Reporting
{
    public class ReportBillingPurchaseOrderLines
    {
        public string UnitPrice { get; set; }
        public string TotalQuantity { get; set; }
        public string ProductName { get; set; }
        public string ProductCode { get; set; }
        public string Color { get; set; }
        public string Total { get; set; }
        public decimal UnitPriceValue { get; set; }
        public decimal TotalQuantityValue { get; set; }
        /// <summary>
        /// Only this amount is nullable, so a total can be absent, while unit price and quantity
        /// default to zero.
        /// </summary>
        public decimal? TotalValue { get; set; }

        public string Sizes { get; set; }
        public string Quantities { get; set; }
        public string Description { get; set; }
    }
}
