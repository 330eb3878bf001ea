/*
 * Pairs a name with first and last document numbers, both kept as strings.
 */
namespace EvneZo.Erp.Models.Reporting
{
    public class WorkingCashDeskDocuments
    {
        public string Name { get; set; }
        public string InitialDocNo { get; set; }
        public string EndDocNo { get; set; }
    }
}
