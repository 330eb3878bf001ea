/*
 * Holds billing summary totals for one code: gross, net and tax totals and Qt, all as strings.
 */
namespace EvneZo.Erp.Models.Reporting
{
    public class ReportBillingResumeTotalsByProduct
    {
        public string Code { get; set; }
        public string GrossTotal { get; set; }
        public string NetTotal { get; set; }
        public string TaxTotal { get; set; }
        public string Qt { get; set; }
    }
}
