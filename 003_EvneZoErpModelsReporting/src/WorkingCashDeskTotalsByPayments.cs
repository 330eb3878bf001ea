/*
 * Holds one payment row of cash desk totals: code with gross, tax and net totals, all as text.
 */
namespace EvneZo.Erp.Models.Reporting
{
    public class WorkingCashDeskTotalsByPayments
    {
        public string Code { get; set; }

        public string GrossTotal { get; set; }

        public string TaxTotal { get; set; }

        public string NetTotal { get; set; }
    }
}
