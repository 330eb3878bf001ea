/*
 * One tax line of a billing document report, with all four values held as strings rather than
 * numbers.
 */
namespace EvneZo.Erp.Models.Reporting
{
    public class ReportBillingDocumentTaxes
    {
        public string VATPercentage { get; set; }

        public string NetTotal { get; set; }

        public string TaxAmount { get; set; }

        public string ExemptionDetails { get; set; }
    }
}
