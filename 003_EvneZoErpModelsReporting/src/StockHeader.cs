/*
 * Groups StockLines products with header and subheader text and the organization's name, business
 * name and tax ID for one report.
 */
using EvneZo.Erp.Models.Reporting;
using System.Collections;
using System.Collections.Generic;

namespace EvneZo.Erp.Models.Reporting
{
    public class StockHeader
    {
        public IEnumerable<StockLines> Products { get; set; }

        public string Header { get; set; }

        public string SubHeader { get; set; }

        public string OrganizationName { get; set; }

        public string TaxID { get; set; }

        public string BusinessName { get; set; }
    }
}
