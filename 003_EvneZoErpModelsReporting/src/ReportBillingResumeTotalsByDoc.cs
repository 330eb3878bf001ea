/*
 * Reuses WorkingCashDeskTotalsByDoc unchanged under this name, adding no members of its own.
 */
namespace EvneZo.Erp.Models.Reporting
{
    public class ReportBillingResumeTotalsByDoc : WorkingCashDeskTotalsByDoc
    {
    }
}
