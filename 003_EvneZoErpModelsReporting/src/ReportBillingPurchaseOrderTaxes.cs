/*
 * Holds one tax row for a report: the VAT percentage, net total and tax amount, all as text.
 */
namespace EvneZo.Erp.Models.Reporting
{
    public class ReportBillingPurchaseOrderTaxes
    {
        public string VATPercentage { get; set; }
        public string NetTotal { get; set; }
        public string TaxAmount { get; set; }
    }
}
