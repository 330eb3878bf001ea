namespace EvneZo.POS.SAFT.Models
{
    /// <summary>
    /// A tax rate type, such as NOR or NS, in a country region.
    /// </summary>
    public class Vat
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public int RegionId { get; set; }
        public string Description { get; set; }
    }
}
