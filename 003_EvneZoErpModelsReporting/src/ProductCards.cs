/*
 * Carries display values for a product card; the price is text and the barcode type may be null.
 */
namespace EvneZo.Erp.Models.Reporting
{
    public class ProductCards
    {
        public string DisplayName { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string MainBarCode { get; set; }
        public int? BarcodeTypeId { get; set; }
        public string UnitPrice { get; set; }
    }
}
