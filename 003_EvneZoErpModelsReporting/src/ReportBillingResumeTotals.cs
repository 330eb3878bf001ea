/*
 * Holds the gross, tax and net totals for a billing summary, all as text.
 */
namespace EvneZo.Erp.Models.Reporting
{
    public class ReportBillingResumeTotals
    {
        public string GrossTotal { get; set; }
        public string TaxTotal { get; set; }
        public string NetTotal { get; set; }
    }
}
