/*
 * Adds nothing to ReportBillingDocumentLines; budget lines use its members unchanged.
 */
namespace EvneZo.Erp.Models.Reporting
{
    public class ReportBillingBudgetLines : ReportBillingDocumentLines
    {
    }
}
