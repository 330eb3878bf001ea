/*
 * Region of a country, linked by CountryId, with a region value and its description.
 */
namespace EvneZo.POS.SAFT.Models
{
    public class CountryRegion
    {
        public int Id { get; set; }
        public int DeviceId { get; set; }
        public int CountryId { get; set; }
        public string Region { get; set; }
        public string RegionDescription { get; set; }
    }    
}
