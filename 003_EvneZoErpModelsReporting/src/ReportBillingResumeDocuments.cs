/*
 * Names a document series with its first and last document numbers as text.
 */
namespace EvneZo.Erp.Models.Reporting
{
    public class ReportBillingResumeDocuments
    {
        public string Name { get; set; }

        public string InitialDocNo { get; set; }

        public string EndDocNo { get; set; }
    }
}
