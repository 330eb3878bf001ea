namespace EvneZo.POS.SAFT.Models
{
    /// <summary>
    /// A percentage that a Vat has had; document lines point at it through VatsHistoryId.
    /// </summary>
    public class VatHistory
    {
        public int Id { get; set; }
        public int VatId { get; set; }
        public string ExemptionDetails { get; set; }
        public decimal Tax { get; set; }
    }
}
