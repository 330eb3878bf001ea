/*
 * Declares a reporting entity type that so far holds no members.
 */
namespace EvneZo.Erp.Models.Reporting.Entities
{
    public class ReportBillingPurchaseOrderResumeProductsDetail
    {
    }
}
