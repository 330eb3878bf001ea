/*
 * Declares an empty report type for cash-desk movements with no members.
 */
namespace EvneZo.Erp.Models.Reporting
{
    public class WorkingCashDeskMovements
    {
    }
}
