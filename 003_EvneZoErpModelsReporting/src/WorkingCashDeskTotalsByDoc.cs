/*
 * Holds one document row of cash desk totals: name with gross, tax and net totals, all as text.
 */
namespace EvneZo.Erp.Models.Reporting
{
    public class WorkingCashDeskTotalsByDoc
    {
        public string GrossTotal { get; set; }

        public string TaxTotal { get; set; }

        public string NetTotal { get; set; }

        public string Name { get; set; }
    }
}
