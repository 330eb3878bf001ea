/*
 * Holds the gross, tax and net totals for a cash desk, all as text.
 */
namespace EvneZo.Erp.Models.Reporting
{
    public class WorkingCashDeskTotals
    {
        public string GrossTotal { get; set; }
        public string TaxTotal { get; set; }
        public string NetTotal { get; set; }
    }
}
