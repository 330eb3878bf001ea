/*
 * Holds the printable data of a gift card: date, number, logo, store and organization addresses,
 * up to three printing messages and a gift message. All members are settable auto-properties.
 */
using System;
using EvneZo.Erp.Models.Reporting.Entities;
using EvneZo.Erp.Models.Reporting;

namespace EvneZo.Erp.Models.Reporting
{
    public class GiftCard : BillingReportBase
    {
        public DateTime DocumentDate { get; set; }

        public string DocumentNo { get; set; }

        public byte[] BillingLogo { get; set; }

        public string StoreAddress { get; set; }

        public string OrganizationAddress { get; set; }

        public string PrintingMessage { get; set; }

        public string PrintingMessage2 { get; set; }

        public string PrintingMessage3 { get; set; }

        /// <summary>
        /// The barcode text is stored separately from DocumentNo and is not derived from it.
        /// </summary>
        public string DocumentNoBarCode { get; set; }

        public string GiftPrintingMessage { get; set; }
    }
}
