/*
 * Models the SAF-T audit file as a tree of classes that XmlSerializer writes as XML. AuditFile is
 * the root, and each type nests the ones below it down to invoice and payment lines. Every type,
 * enum included, is put in the one namespace held by Xmlns, so every element is written qualified
 * by it. A null reference member or null array writes no element. A value-typed member is written
 * even at its default unless a matching Specified flag is false. Where the standard allows one of
 * two elements, a single decimal Item is written under the name its ignored ItemElementName picks.
 */
namespace EvneZo.POS.SaftV4
{
    using System;
    using System.Xml.Serialization;

    // The SAF-T (PT) 1.04_01 audit file as the XmlSerializer writes it: each class is one element
    // of the standard, its members in the standard's order. Members are null or unset where the
    // element is optional and absent.

    internal static class Xmlns
    {
        /// <summary>
        /// Every XmlType and the XmlRoot read this constant, so changing it moves every element
        /// written into the new namespace.
        /// </summary>
        public const string SaftPt = "urn:OECD:StandardAuditFile-Tax:PT_1.04_01";
    }

    [XmlType(AnonymousType = true, Namespace = Xmlns.SaftPt)]
    [XmlRoot(Namespace = Xmlns.SaftPt, IsNullable = false)]
    public partial class AuditFile
    {
        /// <summary>
        /// A part left null writes no element.
        /// </summary>
        public Header Header { get; set; }
        public AuditFileMasterFiles MasterFiles { get; set; }
        public SourceDocuments SourceDocuments { get; set; }
    }

    [XmlType(Namespace = Xmlns.SaftPt)]
    public partial class Header
    {
        /// <summary>
        /// Strings here are written as given with no length or format check, and a null one omits
        /// its element.
        /// </summary>
        public string AuditFileVersion { get; set; }
        public string CompanyID { get; set; }
        public string TaxRegistrationNumber { get; set; }
        /// <summary>
        /// An enum with a single member, so even an unset value is F and the element is always
        /// written.
        /// </summary>
        public TaxAccountingBasis TaxAccountingBasis { get; set; }
        public string CompanyName { get; set; }
        /// <summary>
        /// Uses AddressStructurePT, which has BuildingNumber, StreetName and Region; the customer
        /// and shipping addresses use AddressStructure, which lacks them.
        /// </summary>
        public AddressStructurePT CompanyAddress { get; set; }
        public string FiscalYear { get; set; }
        /// <summary>
        /// DataType date writes only the year, month and day, dropping the time of day.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime StartDate { get; set; }
        /// <summary>
        /// DateTime is a value type, so an unset EndDate is still written, as the date of
        /// DateTime.MinValue.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime EndDate { get; set; }
        public string CurrencyCode { get; set; }
        [XmlElement(DataType = "date")]
        public DateTime DateCreated { get; set; }
        public string TaxEntity { get; set; }
        public string ProductCompanyTaxID { get; set; }
        public string SoftwareCertificateNumber { get; set; }
        public string ProductID { get; set; }
        public string ProductVersion { get; set; }
        public string HeaderComment { get; set; }
        public string Telephone { get; set; }
        public string Website { get; set; }
    }

    [XmlType(Namespace = Xmlns.SaftPt)]
    public partial class AddressStructurePT
    {
        /// <summary>
        /// Any of these left null is omitted.
        /// </summary>
        public string BuildingNumber { get; set; }
        public string StreetName { get; set; }
        public string AddressDetail { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public string Region { get; set; }
        public string Country { get; set; }
    }

    [XmlType(Namespace = Xmlns.SaftPt)]
    public partial class AddressStructure
    {
        /// <summary>
        /// Shared by customer billing addresses and the ship-to and ship-from points.
        /// </summary>
        public string AddressDetail { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Xmlns.SaftPt)]
    public partial class AuditFileMasterFiles
    {
        /// <summary>
        /// XmlElement on an array writes each item as its own Customer element directly inside
        /// MasterFiles, with no wrapper; a null or empty array writes none.
        /// </summary>
        [XmlElement("Customer")]
        public Customer[] Customer { get; set; }
        [XmlElement("Product")]
        public Product[] Product { get; set; }
        /// <summary>
        /// Unlike the XmlElement arrays above, XmlArrayItem writes a TaxTable wrapper holding one
        /// TaxTableEntry per item. A null array omits the wrapper, while an empty one writes it
        /// empty.
        /// </summary>
        [XmlArrayItem(IsNullable = false)]
        public TaxTableEntry[] TaxTable { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Xmlns.SaftPt)]
    public partial class Customer
    {
        public string CustomerID { get; set; }
        public string AccountID { get; set; }
        public string CustomerTaxID { get; set; }
        public string CompanyName { get; set; }
        public AddressStructure BillingAddress { get; set; }
        public string SelfBillingIndicator { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Xmlns.SaftPt)]
    public partial class Product
    {
        /// <summary>
        /// Written as the member name; an unset value is P, the enum's first member.
        /// </summary>
        public ProductType ProductType { get; set; }
        public string ProductCode { get; set; }
        public string ProductGroup { get; set; }
        public string ProductDescription { get; set; }
        public string ProductNumberCode { get; set; }
    }

    [XmlType(Namespace = Xmlns.SaftPt)]
    public partial class TaxTableEntry
    {
        /// <summary>
        /// Unset gives IVA, the first member of TaxType.
        /// </summary>
        public TaxType TaxType { get; set; }
        public string TaxCountryRegion { get; set; }
        public string TaxCode { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// XmlChoiceIdentifier writes this one decimal as TaxAmount or TaxPercentage, whichever
        /// ItemElementName names. For example, Item 23 with ItemElementName TaxPercentage writes a
        /// TaxPercentage element holding 23. The choice enum's member names must match these two
        /// element names.
        /// </summary>
        [XmlElement("TaxAmount", typeof(decimal))]
        [XmlElement("TaxPercentage", typeof(decimal))]
        [XmlChoiceIdentifier("ItemElementName")]
        public decimal Item { get; set; }
        /// <summary>
        /// XmlIgnore keeps the selector out of the XML. Left unset it is TaxAmount, the enum's
        /// first member, so a percentage must set TaxPercentage.
        /// </summary>
        [XmlIgnore]
        public ItemChoiceType2 ItemElementName { get; set; }
    }

    [XmlType(Namespace = Xmlns.SaftPt)]
    public partial class Tax
    {
        /// <summary>
        /// Same shape as TaxTableEntry minus Description; it needs its own choice enum,
        /// ItemChoiceType1, for its Item.
        /// </summary>
        public TaxType TaxType { get; set; }
        public string TaxCountryRegion { get; set; }
        public string TaxCode { get; set; }
        /// <summary>
        /// Written under the name ItemElementName picks, TaxAmount when that is unset.
        /// </summary>
        [XmlElement("TaxAmount", typeof(decimal))]
        [XmlElement("TaxPercentage", typeof(decimal))]
        [XmlChoiceIdentifier("ItemElementName")]
        public decimal Item { get; set; }
        [XmlIgnore]
        public ItemChoiceType1 ItemElementName { get; set; }
    }

    [XmlType(Namespace = Xmlns.SaftPt)]
    public partial class PaymentTax
    {
        /// <summary>
        /// The payment-line counterpart of Tax, selected through ItemChoiceType.
        /// </summary>
        public TaxType TaxType { get; set; }
        public string TaxCountryRegion { get; set; }
        public string TaxCode { get; set; }
        /// <summary>
        /// As in Tax, an unset ItemElementName writes this as TaxAmount.
        /// </summary>
        [XmlElement("TaxAmount", typeof(decimal))]
        [XmlElement("TaxPercentage", typeof(decimal))]
        [XmlChoiceIdentifier("ItemElementName")]
        public decimal Item { get; set; }
        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
    }

    [XmlType(Namespace = Xmlns.SaftPt)]
    public partial class SourceDocuments
    {
        /// <summary>
        /// Any section left null writes no element, so a file carries only the sections the caller
        /// fills.
        /// </summary>
        public SourceDocumentsSalesInvoices SalesInvoices { get; set; }
        public SourceDocumentsMovementOfGoods MovementOfGoods { get; set; }
        public SourceDocumentsWorkingDocuments WorkingDocuments { get; set; }
        public SourceDocumentsPayments Payments { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Xmlns.SaftPt)]
    public partial class SourceDocumentsSalesInvoices
    {
        /// <summary>
        /// Written as given; neither it nor TotalDebit and TotalCredit is counted or summed from
        /// Invoice here, so the caller keeps them consistent.
        /// </summary>
        public string NumberOfEntries { get; set; }
        public decimal TotalDebit { get; set; }
        public decimal TotalCredit { get; set; }
        /// <summary>
        /// Each invoice becomes a repeated Invoice element directly in this section.
        /// </summary>
        [XmlElement("Invoice")]
        public SourceDocumentsSalesInvoicesInvoice[] Invoice { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Xmlns.SaftPt)]
    public partial class SourceDocumentsSalesInvoicesInvoice
    {
        public string InvoiceNo { get; set; }
        public string ATCUD { get; set; }
        /// <summary>
        /// A null status omits the element.
        /// </summary>
        public SourceDocumentsSalesInvoicesInvoiceDocumentStatus DocumentStatus { get; set; }
        /// <summary>
        /// Hash and HashControl are written as given; no hashing happens in these types.
        /// </summary>
        public string Hash { get; set; }
        public string HashControl { get; set; }
        public string Period { get; set; }
        /// <summary>
        /// Written date-only, unlike SystemEntryDate below.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime InvoiceDate { get; set; }
        /// <summary>
        /// Written by member name, FT for example, and never by its number. Unset gives 0, which
        /// has no member here, and XmlSerializer throws when it meets an enum value with no name.
        /// The same holds for any id outside 1 to 5.
        /// </summary>
        public InvoiceType InvoiceType { get; set; }
        public SpecialRegimes SpecialRegimes { get; set; }
        public string SourceID { get; set; }
        public string EACCode { get; set; }
        /// <summary>
        /// No DataType, so this is written as a full dateTime with the time of day, and its Kind
        /// decides whether an offset is appended.
        /// </summary>
        public DateTime SystemEntryDate { get; set; }
        public string CustomerID { get; set; }
        public ShippingPointStructure ShipTo { get; set; }
        public ShippingPointStructure ShipFrom { get; set; }
        /// <summary>
        /// Written only while MovementStartTimeSpecified is true.
        /// </summary>
        public DateTime MovementStartTime { get; set; }
        [XmlIgnore]
        public bool MovementStartTimeSpecified { get; set; }
        /// <summary>
        /// One repeated Line element per item.
        /// </summary>
        [XmlElement("Line")]
        public SourceDocumentsSalesInvoicesInvoiceLine[] Line { get; set; }
        public SourceDocumentsSalesInvoicesInvoiceDocumentTotals DocumentTotals { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Xmlns.SaftPt)]
    public partial class SourceDocumentsSalesInvoicesInvoiceDocumentStatus
    {
        /// <summary>
        /// Unset gives N, the first member.
        /// </summary>
        public InvoiceStatus InvoiceStatus { get; set; }
        /// <summary>
        /// Written with its time of day, as it has no date DataType.
        /// </summary>
        public DateTime InvoiceStatusDate { get; set; }
        public string Reason { get; set; }
        public string SourceID { get; set; }
        /// <summary>
        /// A one-member enum, so every written status carries P.
        /// </summary>
        public SAFTPTSourceBilling SourceBilling { get; set; }
    }

    [XmlType(Namespace = Xmlns.SaftPt)]
    public partial class SpecialRegimes
    {
        /// <summary>
        /// Written as given strings; nothing restricts them to the standard's values.
        /// </summary>
        public string SelfBillingIndicator { get; set; }
        public string CashVATSchemeIndicator { get; set; }
        public string ThirdPartiesBillingIndicator { get; set; }
    }

    [XmlType(Namespace = Xmlns.SaftPt)]
    public partial class ShippingPointStructure
    {
        /// <summary>
        /// A null Address writes an empty ShipTo or ShipFrom element.
        /// </summary>
        public AddressStructure Address { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Xmlns.SaftPt)]
    public partial class SourceDocumentsSalesInvoicesInvoiceLine
    {
        public string LineNumber { get; set; }
        /// <summary>
        /// Repeated OrderReferences elements, none when null.
        /// </summary>
        [XmlElement("OrderReferences")]
        public OrderReferences[] OrderReferences { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
        /// <summary>
        /// Quantity and UnitPrice are decimals, so they are written even when 0.
        /// </summary>
        public decimal Quantity { get; set; }
        public string UnitOfMeasure { get; set; }
        public decimal UnitPrice { get; set; }
        /// <summary>
        /// Date-only, like InvoiceDate.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime TaxPointDate { get; set; }
        [XmlElement("References")]
        public References[] References { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Writes a ProductSerialNumber wrapper with one SerialNumber element per string; null
        /// entries are skipped because IsNullable is false.
        /// </summary>
        [XmlArrayItem("SerialNumber", IsNullable = false)]
        public string[] ProductSerialNumber { get; set; }
        /// <summary>
        /// Written as CreditAmount or DebitAmount, as ItemElementName picks. For example, Item 10
        /// with DebitAmount writes a DebitAmount element of 10.
        /// </summary>
        [XmlElement("CreditAmount", typeof(decimal))]
        [XmlElement("DebitAmount", typeof(decimal))]
        [XmlChoiceIdentifier("ItemElementName")]
        public decimal Item { get; set; }
        /// <summary>
        /// Left unset this is CreditAmount, the enum's first member, so a debit line must set
        /// DebitAmount.
        /// </summary>
        [XmlIgnore]
        public ItemChoiceType4 ItemElementName { get; set; }
        /// <summary>
        /// A null Tax omits the element.
        /// </summary>
        public Tax Tax { get; set; }
        public string TaxExemptionReason { get; set; }
        public string TaxExemptionCode { get; set; }
        /// <summary>
        /// Written only when SettlementAmountSpecified is true; an unset flag drops even a nonzero
        /// amount.
        /// </summary>
        public decimal SettlementAmount { get; set; }
        [XmlIgnore]
        public bool SettlementAmountSpecified { get; set; }
    }

    [XmlType(Namespace = Xmlns.SaftPt)]
    public partial class OrderReferences
    {
        public string OriginatingON { get; set; }
        [XmlElement(DataType = "date")]
        public DateTime OrderDate { get; set; }
        [XmlIgnore]
        public bool OrderDateSpecified { get; set; }
    }

    [XmlType(Namespace = Xmlns.SaftPt)]
    public partial class References
    {
        /// <summary>
        /// Both strings are omitted when null.
        /// </summary>
        public string Reference { get; set; }
        public string Reason { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Xmlns.SaftPt)]
    public partial class SourceDocumentsSalesInvoicesInvoiceDocumentTotals
    {
        /// <summary>
        /// Written as set; the three totals are not derived from each other or from the lines here.
        /// </summary>
        public decimal TaxPayable { get; set; }
        public decimal NetTotal { get; set; }
        public decimal GrossTotal { get; set; }
        /// <summary>
        /// Each PaymentMethod is written as a Payment element here, though Payments write the same
        /// type as PaymentMethod.
        /// </summary>
        [XmlElement("Payment")]
        public PaymentMethod[] Payment { get; set; }
    }

    [XmlType(Namespace = Xmlns.SaftPt)]
    public partial class PaymentMethod
    {
        /// <summary>
        /// Shared by invoice totals and payments.
        /// </summary>
        public string PaymentMechanism { get; set; }
        public decimal PaymentAmount { get; set; }
        /// <summary>
        /// Date-only.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime PaymentDate { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Xmlns.SaftPt)]
    public partial class SourceDocumentsMovementOfGoods
    {
        /// <summary>
        /// Repeated StockMovement elements.
        /// </summary>
        [XmlElement("StockMovement")]
        public SourceDocumentsMovementOfGoodsStockMovement[] StockMovement { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Xmlns.SaftPt)]
    public partial class SourceDocumentsMovementOfGoodsStockMovement
    {
        public string DocumentNo { get; set; }
        public string Hash { get; set; }
        [XmlElement(DataType = "date")]
        public DateTime MovementDate { get; set; }
        /// <summary>
        /// Unset gives GR, the first member.
        /// </summary>
        public MovementType MovementType { get; set; }
        /// <summary>
        /// Written with its time of day.
        /// </summary>
        public DateTime SystemEntryDate { get; set; }
        public SourceDocumentsMovementOfGoodsStockMovementDocumentTotals DocumentTotals { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Xmlns.SaftPt)]
    public partial class SourceDocumentsMovementOfGoodsStockMovementDocumentTotals
    {
        public decimal GrossTotal { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Xmlns.SaftPt)]
    public partial class SourceDocumentsWorkingDocuments
    {
        /// <summary>
        /// Repeated WorkDocument elements.
        /// </summary>
        [XmlElement("WorkDocument")]
        public SourceDocumentsWorkingDocumentsWorkDocument[] WorkDocument { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Xmlns.SaftPt)]
    public partial class SourceDocumentsWorkingDocumentsWorkDocument
    {
        public string DocumentNumber { get; set; }
        public string Hash { get; set; }
        [XmlElement(DataType = "date")]
        public DateTime WorkDate { get; set; }
        /// <summary>
        /// Unset gives CM, the first member.
        /// </summary>
        public WorkType WorkType { get; set; }
        public DateTime SystemEntryDate { get; set; }
        public SourceDocumentsWorkingDocumentsWorkDocumentDocumentTotals DocumentTotals { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Xmlns.SaftPt)]
    public partial class SourceDocumentsWorkingDocumentsWorkDocumentDocumentTotals
    {
        public decimal GrossTotal { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Xmlns.SaftPt)]
    public partial class SourceDocumentsPayments
    {
        /// <summary>
        /// Like the SalesInvoices counters, written as given and not counted or summed here.
        /// </summary>
        public string NumberOfEntries { get; set; }
        public decimal TotalDebit { get; set; }
        public decimal TotalCredit { get; set; }
        [XmlElement("Payment")]
        public SourceDocumentsPaymentsPayment[] Payment { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Xmlns.SaftPt)]
    public partial class SourceDocumentsPaymentsPayment
    {
        public string PaymentRefNo { get; set; }
        public string ATCUD { get; set; }
        public string Period { get; set; }
        [XmlElement(DataType = "date")]
        public DateTime TransactionDate { get; set; }
        /// <summary>
        /// Unset gives RC, the first member.
        /// </summary>
        public PaymentType PaymentType { get; set; }
        public SourceDocumentsPaymentsPaymentDocumentStatus DocumentStatus { get; set; }
        /// <summary>
        /// The same PaymentMethod type as in invoice totals, here written under its own name.
        /// </summary>
        [XmlElement("PaymentMethod")]
        public PaymentMethod[] PaymentMethod { get; set; }
        public string SourceID { get; set; }
        /// <summary>
        /// Written with its time of day.
        /// </summary>
        public DateTime SystemEntryDate { get; set; }
        public string CustomerID { get; set; }
        [XmlElement("Line")]
        public SourceDocumentsPaymentsPaymentLine[] Line { get; set; }
        public SourceDocumentsPaymentsPaymentDocumentTotals DocumentTotals { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Xmlns.SaftPt)]
    public partial class SourceDocumentsPaymentsPaymentDocumentStatus
    {
        /// <summary>
        /// Unset gives N.
        /// </summary>
        public PaymentStatus PaymentStatus { get; set; }
        public DateTime PaymentStatusDate { get; set; }
        public string Reason { get; set; }
        public string SourceID { get; set; }
        /// <summary>
        /// A one-member enum, so every written status carries P.
        /// </summary>
        public SAFTPTSourcePayment SourcePayment { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Xmlns.SaftPt)]
    public partial class SourceDocumentsPaymentsPaymentLine
    {
        public string LineNumber { get; set; }
        /// <summary>
        /// Repeated SourceDocumentID elements, one per document settled by this line.
        /// </summary>
        [XmlElement("SourceDocumentID")]
        public SourceDocumentsPaymentsPaymentLineSourceDocumentID[] SourceDocumentID { get; set; }
        /// <summary>
        /// Omitted unless SettlementAmountSpecified is true.
        /// </summary>
        public decimal SettlementAmount { get; set; }
        [XmlIgnore]
        public bool SettlementAmountSpecified { get; set; }
        /// <summary>
        /// Credit or debit as ItemElementName picks; unset it is CreditAmount.
        /// </summary>
        [XmlElement("CreditAmount", typeof(decimal))]
        [XmlElement("DebitAmount", typeof(decimal))]
        [XmlChoiceIdentifier("ItemElementName")]
        public decimal Item { get; set; }
        [XmlIgnore]
        public ItemChoiceType8 ItemElementName { get; set; }
        /// <summary>
        /// Uses PaymentTax, whose choice enum is separate from the invoice line's.
        /// </summary>
        public PaymentTax Tax { get; set; }
        public string TaxExemptionReason { get; set; }
        public string TaxExemptionCode { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Xmlns.SaftPt)]
    public partial class SourceDocumentsPaymentsPaymentLineSourceDocumentID
    {
        public string OriginatingON { get; set; }
        /// <summary>
        /// Date-only.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime InvoiceDate { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = Xmlns.SaftPt)]
    public partial class SourceDocumentsPaymentsPaymentDocumentTotals
    {
        /// <summary>
        /// Written as set and not derived from the payment lines here.
        /// </summary>
        public decimal TaxPayable { get; set; }
        public decimal NetTotal { get; set; }
        public decimal GrossTotal { get; set; }
    }

    /// <summary>
    /// These enums are written by member name, so renaming a member changes the text in the XML.
    /// </summary>
    [XmlType(Namespace = Xmlns.SaftPt)]
    public enum TaxAccountingBasis { F }

    [XmlType(Namespace = Xmlns.SaftPt)]
    public enum ProductType { P, S, O, E, I }

    [XmlType(Namespace = Xmlns.SaftPt)]
    public enum TaxType { IVA, NS }

    /// <summary>
    /// The values are the ids of the matching BillingDocumentType rows.
    /// </summary>
    [XmlType(Namespace = Xmlns.SaftPt)]
    public enum InvoiceType { FT = 1, FS = 2, FR = 3, ND = 4, NC = 5 }

    /// <summary>
    /// Same members as PaymentStatus but a separate type, so each maps on its own.
    /// </summary>
    [XmlType(Namespace = Xmlns.SaftPt)]
    public enum InvoiceStatus { N, A }

    [XmlType(Namespace = Xmlns.SaftPt)]
    public enum SAFTPTSourceBilling { P }

    [XmlType(Namespace = Xmlns.SaftPt)]
    public enum SAFTPTSourcePayment { P }

    [XmlType(Namespace = Xmlns.SaftPt)]
    public enum PaymentType { RC, RG }

    [XmlType(Namespace = Xmlns.SaftPt)]
    public enum PaymentStatus { N, A }

    [XmlType(Namespace = Xmlns.SaftPt)]
    public enum MovementType { GR, GT, GA, GC, GD }

    [XmlType(Namespace = Xmlns.SaftPt)]
    public enum WorkType { CM, NE, OR }

    /// <summary>
    /// IncludeInSchema false marks these choice enums as selectors only; each names the elements
    /// its Item can take.
    /// </summary>
    [XmlType(Namespace = Xmlns.SaftPt, IncludeInSchema = false)]
    public enum ItemChoiceType { TaxAmount, TaxPercentage }

    [XmlType(Namespace = Xmlns.SaftPt, IncludeInSchema = false)]
    public enum ItemChoiceType1 { TaxAmount, TaxPercentage }

    [XmlType(Namespace = Xmlns.SaftPt, IncludeInSchema = false)]
    public enum ItemChoiceType2 { TaxAmount, TaxPercentage }

    /// <summary>
    /// CreditAmount comes first, which makes it what an unset selector writes.
    /// </summary>
    [XmlType(Namespace = Xmlns.SaftPt, IncludeInSchema = false)]
    public enum ItemChoiceType4 { CreditAmount, DebitAmount }

    [XmlType(Namespace = Xmlns.SaftPt, IncludeInSchema = false)]
    public enum ItemChoiceType8 { CreditAmount, DebitAmount }
}
