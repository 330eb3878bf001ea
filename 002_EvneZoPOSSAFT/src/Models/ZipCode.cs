/*
 * Zip code record with its extension, designation and address detail, plus ids and objects for its
 * country, district and county.
 */
namespace EvneZo.POS.SAFT.Models
{
    public class ZipCode
    {
        public int Id { get; set; }
        public int DeviceId { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string ZipCodeExtension { get; set; }
        public string ZipCodeDesignation { get; set; }
        public string DetailAddress { get; set; }
        public int CountryId { get; set; }
        public int DistrictId { get; set; }
        public int CountyId { get; set; }
        /// <summary>
        /// Unlike Address.ZipCode, these setters leave the matching Id properties unchanged.
        /// </summary>
        public Country Country { get; set; }
        public County County { get; set; }        
        public District District { get; set; }
    }
}
