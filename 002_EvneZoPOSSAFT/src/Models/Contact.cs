namespace EvneZo.POS.SAFT.Models
{
    /// <summary>
    /// Contact details of the organization, keyed by Id together with DeviceId.
    /// </summary>
    public class Contact
    {
        public int Id { get; set; }
        public int DeviceId { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Fax { get; set; }
        public string MobilePhone { get; set; }
        public string Telephone { get; set; }
        public string Website { get; set; }
    }
}
