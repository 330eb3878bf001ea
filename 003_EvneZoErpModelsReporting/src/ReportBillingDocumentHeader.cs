using System;
using System.Collections.Generic;
namespace EvneZo.Erp.Models.Reporting
{
    /// <summary>
    /// Fields shared by billing report headers: document type name, issuer, customer and contact
    /// details. Every member is a plain string, so formatting of numbers, phone numbers and
    /// addresses happens before values are put here, and any of them may be null when a detail is
    /// absent.
    /// </summary>
    public class BillingReportBase
    {
        /// <summary>
        /// Gets or sets the name of the document type.
        /// </summary>
        /// <value>The name of the document type.</value>
        public string DocumentTypeName { get; set; }

        /// <summary>
        /// Set independently of OrganizationName; nothing here ties the two names together or falls
        /// back from one to the other.
        /// </summary>
        public string BusinessName { get; set; }
        /// <summary>
        /// Gets or sets the name of the organization.
        /// </summary>
        /// <value>The name of the organization.</value>
        public string OrganizationName { get; set; }
        /// <summary>
        /// Gets or sets the organization tax registration number.
        /// </summary>
        /// <value>The organization tax registration number.</value>
        public string OrganizationTaxRegistrationNumber { get; set; }
        /// <summary>
        /// Gets or sets the name of the client.
        /// </summary>
        /// <value>The name of the client.</value>
        public string CustomerName { get; set; }
        /// <summary>
        /// Gets or sets the client tax ID.
        /// </summary>
        /// <value>The client tax ID.</value>
        public string CustomerTaxID { get; set; }
        /// <summary>
        /// Gets or sets the client address.
        /// </summary>
        /// <value>The client address.</value>
        public string CustomerAddress { get; set; }
        /// <summary>
        /// Gets or sets the customer number.
        /// </summary>
        /// <value>The customer number.</value>
        public string CustomerNumber { get; set; }
        /// <summary>
        /// Gets or sets the contact cell phone.
        /// </summary>
        /// <value>The contact cell phone.</value>
        public string ContactCellPhone { get; set; }
        /// <summary>
        /// Gets or sets the contact message.
        /// </summary>
        /// <value>The contact message.</value>
        public string ContactMessage { get; set; }
        /// <summary>
        /// Gets or sets the contact fax.
        /// </summary>
        /// <value>The contact fax.</value>
        public string ContactFax { get; set; }
        /// <summary>
        /// Gets or sets the contact Email.
        /// </summary>
        /// <value>The contact Email.</value>
        public string ContactEmail { get; set; }
        /// <summary>
        /// Gets or sets the contact website.
        /// </summary>
        /// <value>The contact website.</value>
        public string ContactWebsite { get; set; }
    }

    public class ReportBillingDocumentHeader : BillingReportBase
    {
        /// <summary>
        /// Gets or sets the document date.
        /// </summary>
        /// <value>The document date.</value>
        public DateTime DocumentDate { get; set; }

        /// <summary>
        /// Gets or sets the number.
        /// </summary>
        /// <value>The number.</value>
        public int Number { get; set; }

        /// <summary>
        /// Gets or sets the full number of the document
        /// </summary>
        /// <value>The number.</value>
        public string BillingNumber { get; set; }

        /// <summary>
        /// Gets or sets the total.
        /// </summary>
        /// <value>The total.</value>
        public string Total { get; set; }

        /// <summary>
        /// Gets or sets the VAT value.
        /// </summary>
        /// <value>The VAT value.</value>
        public string VATValue { get; set; }

        /// <summary>
        /// Gets or sets the affected value.
        /// </summary>
        /// <value>The affected value.</value>
        public string AffectedValue { get; set; }

        /// <summary>
        /// Gets or sets the discount.
        /// </summary>
        /// <value>The discount.</value>
        public string Discount { get; set; }

        /// <summary>
        /// Gets or sets the payment mechanism.
        /// </summary>
        /// <value>The payment mechanism.</value>
        public string PaymentMechanism { get; set; }

        /// <summary>
        /// Gets or sets the date of the payment.
        /// </summary>
        /// <value>The date of the payment.</value>
        public DateTime? PaymentDate { get; set; }

        /// <summary>
        /// Gets or sets the hash string.
        /// </summary>
        /// <value>The hash string.</value>
        public string HashString { get; set; }

        /// <summary>
        /// Gets or sets the store address.
        /// </summary>
        /// <value>
        /// The store address.
        /// </value>
        public string StoreAddress { get; set; }

        /// <summary>
        /// Gets or sets the organization address.
        /// </summary>
        /// <value>
        /// The organization address.
        /// </value>
        public string OrganizationAddress { get; set; }

        /// <summary>
        /// Gets or sets the document type code.
        /// </summary>
        /// <value>The document type code.</value>
        public string DocumentTypeCode { get; set; }

        /// <summary>
        /// Gets or sets the billing logo.
        /// </summary>
        /// <value>The billing logo.</value>
        public byte[] BillingLogo { get; set; }
        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        public int Status { get; set; }

        /// <summary>
        /// Gets or sets the type number of the document
        /// </summary>
        /// <value>The document number.</value>
        public string DocumentNo { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string PrintingMessage { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string PrintingMessage2 { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string PrintingMessage3 { get; set; }

        /// <summary>
        /// Gets or sets the document no bar code.
        /// </summary>
        /// <value>The document no bar code.</value>
        public string DocumentNoBarCode { get; set; }

        /// <summary>
        /// Gets or sets the special regimes message.
        /// </summary>
        /// <value>The special regimes message.</value>
        public string SpecialRegimesMessages { get; set; }

        /// <summary>
        /// Available From
        /// </summary>
        public string GoodsAvailableMessage { get; set; }

        /// <summary>
        /// Gets or sets the change description.
        /// </summary>
        /// <value> The change description</value>
        public string Change { get; set; }

        /// <summary>
        /// Gets or sets the Total To Pay.
        /// </summary>
        /// <value>
        /// The Total To Pay
        /// </value>
        public string TotalToPay { get; set; }

        /// <summary>
        /// Gets or sets the Total To Pay description.
        /// </summary>
        /// <value>
        /// The Total To Pay description
        /// </value>
        public string TotalToPayDescription { get; set; }

        /// <summary>
        /// Gets or sets the payment customer.
        /// </summary>
        /// <value>The payment customer.</value>
        public string PaymentCustomer { get; set; }

        /// <summary>
        /// Gets or sets the payment loyalty card.
        /// </summary>
        /// <value>The payment loyalty card.</value>
        public string PaymentLoyaltyCard { get; set; }

        /// <summary>
        /// Gets or sets the payment gift card.
        /// </summary>
        /// <value>The payment gift card.</value>
        public string PaymentGiftCard { get; set; }

        /// <summary>
        /// Gets or sets the training mode.
        /// </summary>
        /// <value>The training mode.</value>
        public string TrainingMode { get; set; }

        /// <summary>
        /// Gets or sets the withholding description.
        /// </summary>
        /// <value>
        /// The withholding description.
        /// </value>
        public string WithholdingDescription { get; set; }

        /// <summary>
        /// Gets or sets the withholding value.
        /// </summary>
        /// <value>
        /// The withholding value.
        /// </value>
        public decimal? WithholdingValue { get; set; }

        /// <summary>
        /// Gets or sets the total with withholding.
        /// </summary>
        /// <value>
        /// The total with withholding.
        /// </value>
        public string TotalWithWithholding { get; set; }

        /// <summary>
        /// Gets or sets the discount header.
        /// </summary>
        /// <value>
        /// The discount header.
        /// </value>
        public string DiscountHeader { get; set; }
        /// <summary>
        /// Gets or sets the payments types.
        /// </summary>
        /// <value>
        /// The payments types.
        /// </value>
        public string PaymentsTypes { get; set; }
        /// <summary>
        /// Gets or sets the payments expiration.
        /// </summary>
        /// <value>
        /// The payments expiration.
        /// </value>
        public string PaymentsExpiration { get; set; }
        /// <summary>
        /// Gets or sets the NIB.
        /// </summary>
        /// <value>The NIB.</value>
        public string NIB { get; set; }
        /// <summary>
        /// Gets or sets the IBAN.
        /// </summary>
        /// <value>The IBAN.</value>
        public string IBAN { get; set; }
        /// <summary>
        /// Gets or sets the swift bic.
        /// </summary>
        /// <value>The swift bic.</value>
        public string SwiftBic { get; set; }
        /// <summary>
        /// Gets or sets the banking other.
        /// </summary>
        /// <value>The banking other.</value>
        public string BanckingOther { get; set; }
        /// <summary>
        /// Gets or sets the registry office.
        /// </summary>
        /// <value>The registry office.</value>
        public string RegistryOffice { get; set; }
        /// <summary>
        /// Gets or sets the joint stock.
        /// </summary>
        /// <value>The joint stock.</value>
        public string JointStock { get; set; }
        /// <summary>
        /// Gets or sets the document description.
        /// </summary>
        /// <value>
        /// The document description.
        /// </value>
        public string DocumentDescription { get; set; }
        /// <summary>
        /// Gets or sets the name of the operator.
        /// </summary>
        /// <value>
        /// The name of the operator.
        /// </value>
        public string OperatorName { get; set; }
        /// <summary>
        /// Gets or sets the name of the device.
        /// </summary>
        /// <value>
        /// The name of the device.
        /// </value>
        public string DeviceName { get; set; }
        /// <summary>
        /// Gets or sets the name of the table.
        /// </summary>
        /// <value>
        /// The name of the table.
        /// </value>
        public string TableName { get; set; }
        /// <summary>
        /// Gets or sets the revoke reason.
        /// </summary>
        /// <value>
        /// The revoke reason.
        /// </value>
        public string RevokeReason { get; set; }
        /// <summary>
        /// Gets or sets the legal notes.
        /// </summary>
        /// <value>
        /// The legal notes.
        /// </value>
        public string LegalNotes { get; set; }
        /// <summary>
        /// Gets or sets the e tax free bailment.
        /// </summary>
        /// <value>
        /// The e tax free bailment.
        /// </value>
        public string ETaxFreeBailment { get; set; }
        /// <summary>
        /// Gets or sets the ATCUD.
        /// </summary>
        /// <value>
        /// The ATCUD.
        /// </value>
        public string ATCUD { get; set; }
        /// <summary>
        /// Gets or sets the at qr code.
        /// </summary>
        /// <value>
        /// The at qr code.
        /// </value>
        public string ATQrCode { get; set; }
        /// <summary>
        /// Gets or sets the type identifier.
        /// </summary>
        /// <value>
        /// The type identifier.
        /// </value>
        public int TypeId { get; set; }
        /// <summary>
        /// Gets or sets the transport.
        /// </summary>
        /// <value>
        /// The transport.
        /// </value>
        public ReportBillingDocumentTransport Transport { get; set; }
        /// <summary>
        /// Gets or sets the lines.
        /// </summary>
        /// <value>
        /// The lines.
        /// </value>
        public IEnumerable<ReportBillingDocumentLines> Lines { get; set; }
        /// <summary>
        /// Gets or sets the taxes.
        /// </summary>
        /// <value>
        /// The taxes.
        /// </value>
        public IEnumerable<ReportBillingDocumentTaxes> Taxes { get; set; }
        /// <summary>
        /// Gets or sets the allergenics.
        /// </summary>
        /// <value>
        /// The allergenics.
        /// </value>
        public IEnumerable<Allergenic> Allergenics { get; set; }
        /// <summary>
        /// Gets or sets the customer card number.
        /// </summary>
        /// <value>
        /// The customer card number.
        /// </value>
        public string CustomerCardNumber { get; set; }
        /// <summary>
        /// Gets or sets the customer card points.
        /// </summary>
        /// <value>
        /// The customer card points.
        /// </value>
        public string CustomerCardPoints { get; set; }
        /// <summary>
        /// Gets or sets the customer card total points.
        /// </summary>
        /// <value>
        /// The customer card total points.
        /// </value>
        public string CustomerCardTotalPoints { get; set; }
    }
}
