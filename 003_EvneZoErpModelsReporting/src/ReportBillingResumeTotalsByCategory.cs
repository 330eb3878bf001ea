/*
 * A per-category summary row whose code, VAT rate and totals are all text.
 */
namespace EvneZo.Erp.Models.Reporting
{
    public class ReportBillingResumeTotalsByCategory
    {
        public string VatTax { get; set; }

        public string Code { get; set; }

        public string NetTotal { get; set; }

        public string TaxTotal { get; set; }
    }
}
