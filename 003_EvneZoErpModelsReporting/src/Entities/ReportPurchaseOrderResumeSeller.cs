/*
 * One seller-to-customer row: seller name and customer identity text, with a single decimal Total
 * for that pairing.
 */
namespace EvneZo.Erp.Models.Reporting.Entities
{
    public class ReportPurchaseOrderResumeSeller
    {
        public string SellerName { get; set; }

        public string CustomerNumber { get; set; }

        public string CustomerName { get; set; }

        public string CustomerTaxID { get; set; }

        public decimal Total { get; set; }
    }
}
