/*
 * A per-tax summary row: name, VAT percentage, net total and tax amount, all as text.
 */
namespace EvneZo.Erp.Models.Reporting
{
    public class ReportBillingResumeTotalsByTaxes
    {
        public string Name { get; set; }

        public string VATPercentage { get; set; }

        public string NetTotal { get; set; }

        public string TaxAmount { get; set; }
    }
}
