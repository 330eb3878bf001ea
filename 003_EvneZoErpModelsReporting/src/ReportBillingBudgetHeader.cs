/*
 * Holds the full header of a billing budget document: identifiers, amounts, payment data, bank and
 * registry details, printing messages, legal notes, and the line and tax collections that make up
 * its body. It only stores values and computes nothing.
 */
using System;
using System.Collections.Generic;
using EvneZo.Erp.Models.Reporting;

namespace EvneZo.Erp.Models.Reporting
{
    public class ReportBillingBudgetHeader:BillingReportBase
    {
        public DateTime DocumentDate { get; set; }

        /// <summary>
        /// Number is an int, while BillingNumber and DocumentNo are text, and the three are not
        /// linked.
        /// </summary>
        public int Number { get; set; }

        public string BillingNumber { get; set; }
        
        public string DocumentNo { get; set; }

        public string DocumentNoBarCode { get; set; }

        /// <summary>
        /// Total, VATValue, AffectedValue and Discount are held as text, so any arithmetic on them
        /// needs parsing first.
        /// </summary>
        public string Total { get; set; }

        public string VATValue { get; set; }

        public string AffectedValue { get; set; }

        public string Discount { get; set; }

        /// <summary>
        /// Status is a raw integer with no meanings defined in this class.
        /// </summary>
        public int Status { get; set; }

        public byte[] BillingLogo { get; set; }

        public string OrganizationAddress { get; set; }

        public string DocumentTypeCode { get; set; }

        public string PaymentMechanism { get; set; }

        /// <summary>
        /// Nullable, so a budget may carry no payment date.
        /// </summary>
        public DateTime? PaymentDate { get; set; }

        public string PrintingMessage { get; set; }

        public string PrintingMessage2 { get; set; }

        public string PrintingMessage3 { get; set; }

        public string HashString { get; set; }

        public string NIB { get; set; }

        public string IBAN { get; set; }

        public string SwiftBic { get; set; }

        public string BanckingOther { get; set; }

        public string RegistryOffice { get; set; }

        public string JointStock { get; set; }

        public string DocumentDescription { get; set; }

        public string LegalNotes { get; set; }

        /// <summary>
        /// Lines and Taxes stay null unless assigned, so a report with no rows must still set them
        /// or the reader must guard against null.
        /// </summary>
        public IEnumerable<ReportBillingBudgetLines> Lines { get; set; }

        public IEnumerable<ReportBillingDocumentTaxes> Taxes { get; set; }

        public string ATCUD { get; set; }

        public string ATQrCode { get; set; }
    }
}
