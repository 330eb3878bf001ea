/*
 * County record, linked to its district through DistrictId.
 */
namespace EvneZo.POS.SAFT.Models
{
    public class County
    {
        public int Id { get; set; }
        public int DeviceId { get; set; }
        public int DistrictId { get; set; }
        public string Name { get; set; }
    }
}
