/*
 * Plain data holders for a tax-free record: registry, QR and certification text, traveler and shop
 * details, and a sequence of invoices that each carry a number, date and refund as strings.
 */
using System.Collections.Generic;

namespace EvneZo.Erp.Models.Reporting.Entities
{
    public class ETaxFree
    {
        public string RegistryCode { get; set; }
        public string RegistryDate { get; set; }
        public string QrCode { get; set; }
        public string SoftwareCertificationNumber { get; set; }

        public string TravelerName { get; set; }
        public string TravelerCardNumber { get; set; }
        public string TravelerCardType { get; set; }

        public string ShopName { get; set; }
        public string ShopEmail { get; set; }

        /// <summary>
        /// Stays null until a caller assigns it, because no empty sequence is created by default.
        /// </summary>
        public IEnumerable<ETaxFreeInvoice> Invoices { get; set; }
    }

    public class ETaxFreeInvoice
    {
        public string Number { get; set; }
        public string Date { get; set; }
        public string Refund { get; set; }
    }
}
