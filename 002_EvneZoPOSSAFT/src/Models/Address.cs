/*
 * Address record that refers to a zip code and a country by id.
 */
namespace EvneZo.POS.SAFT.Models
{
    public class Address
    {
        ZipCode zipCode;
        public int Id { get; set; }
        public int DeviceId { get; set; }
        public int ZipCodeId { get; set; }
        public int CountryId { get; set; }
        /// <summary>
        /// Alias: reads and writes ZipCodeId.
        /// </summary>
        public int PostalCodeId { get => ZipCodeId; set => ZipCodeId = value; }
        public string BuildingNumber { get; set; }
        public string FloorNumber { get; set; }
        /// <summary>
        /// A non-null ZipCode copies its Id into ZipCodeId; assigning null keeps the old id.
        /// </summary>
        public ZipCode ZipCode { get => zipCode; set { zipCode = value; if (zipCode != null) { ZipCodeId = zipCode.Id; } } }
        public string DetailAddress { get; set; }
    }
}
