/*
 * Holds one report output both as an HTML string and as raw file bytes.
 */
namespace EvneZo.Erp.Models.Reporting
{
    public class Allergenic
    {
        public string HtmlString { get; set; }

        public byte[] FileContent { get; set; }
    }
}
