/*
 * Extends BillingReportBase with the purchase order's lines and its taxes as two sequences.
 */
using System.Collections.Generic;

namespace EvneZo.Erp.Models.Reporting
{
    public class ReportBillingPurchaseOrderHeader : BillingReportBase
    {
        public IEnumerable<ReportBillingPurchaseOrderLines> Lines { get; set; }

        public IEnumerable<ReportBillingPurchaseOrderTaxes> Taxes { get; set; }
    }
}
