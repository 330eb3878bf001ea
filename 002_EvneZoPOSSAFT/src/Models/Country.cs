/*
 * Country record with a display label.
 */
namespace EvneZo.POS.SAFT.Models
{
    public class Country
    {
        public int Id { get; set; }
        public int DeviceId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string NamePT { get; set; }
        /// <summary>
        /// The code, a space, then the Portuguese name: Code ES with NamePT Espanha gives "ES
        /// Espanha".
        /// </summary>
        public string DisplayName => $"{Code} {NamePT}";
    }
}
