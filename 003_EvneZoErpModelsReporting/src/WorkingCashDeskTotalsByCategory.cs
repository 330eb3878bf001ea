/*
 * Holds one category row of cash desk totals: VAT rate, code, net and tax totals, all as text.
 */
namespace EvneZo.Erp.Models.Reporting
{
    public class WorkingCashDeskTotalsByCategory
    {
        public string VatTax { get; set; }

        public string Code { get; set; }

        public string NetTotal { get; set; }

        public string TaxTotal { get; set; }
    }
}
