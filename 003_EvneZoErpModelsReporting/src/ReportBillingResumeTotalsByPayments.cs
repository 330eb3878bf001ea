/*
 * A per-payment-code summary row holding gross, tax and net totals as text.
 */
namespace EvneZo.Erp.Models.Reporting
{
    public class ReportBillingResumeTotalsByPayments
    {
        public string Code { get; set; }

        public string GrossTotal { get; set; }

        public string TaxTotal { get; set; }

        public string NetTotal { get; set; }
    }
}
