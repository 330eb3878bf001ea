/*
 * Pairs logo image bytes with address text for display.
 */
namespace EvneZo.Erp.Models.Reporting.Entities
{
    public class AddressCard
    {
        public byte[] Logo { get; set; }

        public string Address { get; set; }
    }
}
