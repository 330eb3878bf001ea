/*
 * District record, linked to its country through CountryId.
 */
namespace EvneZo.POS.SAFT.Models
{
    public class District
    {
        public int Id { get; set; }
        public int DeviceId { get; set; }
        public int CountryId { get; set; }
        public string Name { get; set; }
    }
}
