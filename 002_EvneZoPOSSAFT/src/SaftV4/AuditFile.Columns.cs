/*
 * Extends the SAF-T (PT) audit file classes with members that query rows fill by column name, all
 * marked XmlIgnore. Key members are plain properties. The others are setter-only: they parse text
 * columns into enums and dates through ColumnValue, or route flat columns into nested elements.
 * Each nested element is made on first use by a helper that returns the existing instance after
 * that, so several columns, in any order, fill one object. Setters for optional values also set
 * the matching Specified flag so XmlSerializer writes them. Customer gains value equality over the
 * elements the file writes.
 */
namespace EvneZo.POS.SaftV4
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Serialization;

    // Members that the DatabaseService queries fill by column name and that the audit file does not
    // write. Each key links rows to one another; each other member sets the element it stands for.
    // Dapper leaves a member alone for a NULL column.

    internal static class ColumnValue
    {
        /// <summary>
        /// Enum.Parse is case-sensitive here, so the column text must match a member name exactly;
        /// unknown or empty text throws.
        /// </summary>
        public static T Enum<T>(string value) where T : struct
        {
            return (T)System.Enum.Parse(typeof(T), value);
        }

        public static DateTime Date(string value)
        {
            // The invariant culture makes parsing independent of the machine's regional settings;
            // text that does not parse throws FormatException.
            return DateTime.Parse(value, CultureInfo.InvariantCulture);
        }
    }

    public partial class Customer
    {
        /// <summary>
        /// Equals leaves DeviceId out, so two rows that differ only in device compare equal.
        /// </summary>
        [XmlIgnore]
        public int DeviceId { get; set; }
        [XmlIgnore]
        public string BillingAddressAddressDetail { set { Address().AddressDetail = value; } }
        [XmlIgnore]
        public string BillingAddressCity { set { Address().City = value; } }
        [XmlIgnore]
        public string BillingAddressPostalCode { set { Address().PostalCode = value; } }
        [XmlIgnore]
        public string BillingAddressCountry { set { Address().Country = value; } }

        AddressStructure Address()
        {
            // Makes the address only when a column sets a part of it; if all four columns are
            // NULL, BillingAddress stays as it was.
            return BillingAddress ?? (BillingAddress = new AddressStructure());
        }

        object[] Values()
        {
            return new object[] { CustomerID, AccountID, CustomerTaxID, CompanyName, SelfBillingIndicator,
                BillingAddress?.AddressDetail, BillingAddress?.City, BillingAddress?.PostalCode, BillingAddress?.Country };
        }

        /// <summary>
        /// Two customers are equal when every element the audit file writes for them is.
        /// </summary>
        public override bool Equals(object obj)
        {
            // SequenceEqual compares with each value's own Equals and allows nulls, so strings
            // compare by value and a missing address equals one whose parts are all null.
            return obj is Customer other && Values().SequenceEqual(other.Values());
        }

        public override int GetHashCode()
        {
            // Folds the hash of each value from the same array as Equals, with null counting as 0,
            // so equal customers hash alike.
            return Values().Aggregate(17, (hash, value) => hash * 31 + (value?.GetHashCode() ?? 0));
        }
    }

    public partial class Product
    {
        [XmlIgnore]
        public string ProductTypeString { set { ProductType = ColumnValue.Enum<ProductType>(value); } }
    }

    public partial class TaxTableEntry
    {
        /// <summary>
        /// The VatHistory id that document lines name through VatsHistoryId.
        /// </summary>
        [XmlIgnore]
        public int TaxId { get; set; }

        /// <summary>
        /// The tax of a document line that this entry applies to.
        /// </summary>
        public Tax GetTax()
        {
            // Copies type, region, code and the amount or percentage in Item; ItemElementName maps
            // from the table's choice enum to the line's, and any value other than TaxAmount
            // becomes TaxPercentage.
            return new Tax
            {
                TaxType = TaxType,
                TaxCountryRegion = TaxCountryRegion,
                TaxCode = TaxCode,
                Item = Item,
                ItemElementName = ItemElementName == ItemChoiceType2.TaxAmount ? ItemChoiceType1.TaxAmount : ItemChoiceType1.TaxPercentage
            };
        }
    }

    public partial class SourceDocumentsSalesInvoicesInvoice
    {
        [XmlIgnore]
        public int Id { get; set; }
        [XmlIgnore]
        public int DeviceId { get; set; }
        /// <summary>
        /// Setter-only, so the number is read back through InvoiceNo.
        /// </summary>
        [XmlIgnore]
        public string DocumentNo { set { InvoiceNo = value; } }
        [XmlIgnore]
        public DateTime DocumentDate { set { InvoiceDate = value; } }
        [XmlIgnore]
        public string DocumentTypeString { set { InvoiceType = ColumnValue.Enum<InvoiceType>(value); } }
        [XmlIgnore]
        public string SystemEntryDateString { set { SystemEntryDate = ColumnValue.Date(value); } }
        /// <summary>
        /// Each status column fills the one DocumentStatus that Status() makes on first use.
        /// </summary>
        [XmlIgnore]
        public string DocumentStatusString { set { Status().InvoiceStatus = ColumnValue.Enum<InvoiceStatus>(value); } }
        [XmlIgnore]
        public string DocumentStatusDateString { set { Status().InvoiceStatusDate = ColumnValue.Date(value); } }
        [XmlIgnore]
        public string DocumentStatusReason { set { Status().Reason = value; } }
        [XmlIgnore]
        public string DocumentStatusSourceID { set { Status().SourceID = value; } }
        [XmlIgnore]
        public string SourceBilling { set { Status().SourceBilling = ColumnValue.Enum<SAFTPTSourceBilling>(value); } }
        [XmlIgnore]
        public string SpecialRegimesSelfBillingIndicator { set { Regimes().SelfBillingIndicator = value; } }
        [XmlIgnore]
        public string SpecialRegimesCashVATSchemeIndicator { set { Regimes().CashVATSchemeIndicator = value; } }
        [XmlIgnore]
        public string SpecialRegimesThirdPartiesBillingIndicator { set { Regimes().ThirdPartiesBillingIndicator = value; } }
        /// <summary>
        /// ShipTo columns fill ShipTo.Address, making the point and the address as needed; ShipFrom
        /// columns do the same with their own objects.
        /// </summary>
        [XmlIgnore]
        public string ShipToAddressDetail { set { ShipToAddress().AddressDetail = value; } }
        [XmlIgnore]
        public string ShipToPostalCode { set { ShipToAddress().PostalCode = value; } }
        [XmlIgnore]
        public string ShipToCity { set { ShipToAddress().City = value; } }
        [XmlIgnore]
        public string ShipToCountry { set { ShipToAddress().Country = value; } }
        [XmlIgnore]
        public string ShipFromAddressDetail { set { ShipFromAddress().AddressDetail = value; } }
        [XmlIgnore]
        public string ShipFromPostalCode { set { ShipFromAddress().PostalCode = value; } }
        [XmlIgnore]
        public string ShipFromCity { set { ShipFromAddress().City = value; } }
        [XmlIgnore]
        public string ShipFromCountry { set { ShipFromAddress().Country = value; } }
        [XmlIgnore]
        public string MovementStartTimeString
        {
            set
            {
                MovementStartTime = ColumnValue.Date(value);
                // Without this flag XmlSerializer leaves MovementStartTime out; a NULL column
                // leaves both untouched, so the element is omitted.
                MovementStartTimeSpecified = true;
            }
        }

        SourceDocumentsSalesInvoicesInvoiceDocumentStatus Status()
        {
            return DocumentStatus ?? (DocumentStatus = new SourceDocumentsSalesInvoicesInvoiceDocumentStatus());
        }

        SpecialRegimes Regimes()
        {
            return SpecialRegimes ?? (SpecialRegimes = new SpecialRegimes());
        }

        AddressStructure ShipToAddress()
        {
            ShippingPointStructure point = ShipTo ?? (ShipTo = new ShippingPointStructure());
            // Reuses an existing point and address, so the four ShipTo columns end up in one
            // address.
            return point.Address ?? (point.Address = new AddressStructure());
        }

        AddressStructure ShipFromAddress()
        {
            ShippingPointStructure point = ShipFrom ?? (ShipFrom = new ShippingPointStructure());
            return point.Address ?? (point.Address = new AddressStructure());
        }
    }

    public partial class SourceDocumentsSalesInvoicesInvoiceLine
    {
        [XmlIgnore]
        public int DocumentId { get; set; }
        [XmlIgnore]
        public int DocumentDeviceId { get; set; }
        /// <summary>
        /// Holds a VatHistory id, the same kind of value as TaxTableEntry.TaxId.
        /// </summary>
        [XmlIgnore]
        public int TaxId { get; set; }
        [XmlIgnore]
        public decimal SettlementAmountValue
        {
            set
            {
                SettlementAmount = value;
                // The flag makes XmlSerializer write the amount; a NULL column sets neither, so
                // the element is omitted.
                SettlementAmountSpecified = true;
            }
        }
        [XmlIgnore]
        public string SerialNumberString { set { ProductSerialNumber = new[] { value }; } }
        [XmlIgnore]
        public string ItemChoiceString { set { ItemElementName = ColumnValue.Enum<ItemChoiceType4>(value); } }

        // The reference and order columns are empty text where they do not apply to the document's
        // type, and then set nothing.
        [XmlIgnore]
        public string ReferenceString { set { if (!string.IsNullOrEmpty(value)) Reference().Reference = value; } }
        [XmlIgnore]
        public string ReferenceReasonString { set { if (!string.IsNullOrEmpty(value)) Reference().Reason = value; } }
        [XmlIgnore]
        public string OriginatingOnString { set { if (!string.IsNullOrEmpty(value)) Order().OriginatingON = value; } }
        [XmlIgnore]
        public string OrderDateString
        {
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                Order().OrderDate = ColumnValue.Date(value);
                // The flag is set together with the date so that the serializer writes OrderDate.
                Order().OrderDateSpecified = true;
            }
        }

        References Reference()
        {
            // Reference and Order each use the first entry of a one-element array made on first
            // use, so a reference and its reason share one References entry.
            return (References ?? (References = new[] { new References() }))[0];
        }

        OrderReferences Order()
        {
            return (OrderReferences ?? (OrderReferences = new[] { new OrderReferences() }))[0];
        }
    }

    public partial class SourceDocumentsSalesInvoicesInvoiceDocumentTotals
    {
        [XmlIgnore]
        public int DocumentId { get; set; }
        [XmlIgnore]
        public int DocumentDeviceId { get; set; }
        /// <summary>
        /// Each non-NULL mechanism replaces Payment with a new one-element array, dropping any date
        /// set on the earlier one.
        /// </summary>
        [XmlIgnore]
        public string PaymentMechanismString { set { Payment = new[] { new PaymentMethod { PaymentMechanism = value } }; } }

        /// <summary>
        /// Dates the payment that the mechanism column, read before it, made; a document with no
        /// mechanism has no payment to date.
        /// </summary>
        [XmlIgnore]
        public string PaymentDateString { set { if (Payment != null) Payment[0].PaymentDate = ColumnValue.Date(value); } }
    }

    public partial class SourceDocumentsMovementOfGoodsStockMovement
    {
        [XmlIgnore]
        public DateTime DocumentDate { get { return MovementDate; } set { MovementDate = value; } }
    }

    public partial class SourceDocumentsPaymentsPayment
    {
        [XmlIgnore]
        public int Id { get; set; }
        [XmlIgnore]
        public int DeviceId { get; set; }
        [XmlIgnore]
        public string DocumentNo { set { PaymentRefNo = value; } }
        /// <summary>
        /// As on invoices, document columns set the payment's own elements and status columns fill
        /// the DocumentStatus that Status() makes.
        /// </summary>
        [XmlIgnore]
        public DateTime DocumentDate { set { TransactionDate = value; } }
        [XmlIgnore]
        public string DocumentTypeString { set { PaymentType = ColumnValue.Enum<PaymentType>(value); } }
        [XmlIgnore]
        public string SystemEntryDateString { set { SystemEntryDate = ColumnValue.Date(value); } }
        [XmlIgnore]
        public string DocumentStatusString { set { Status().PaymentStatus = ColumnValue.Enum<PaymentStatus>(value); } }
        [XmlIgnore]
        public string DocumentStatusDateString { set { Status().PaymentStatusDate = ColumnValue.Date(value); } }
        [XmlIgnore]
        public string DocumentStatusReason { set { Status().Reason = value; } }
        [XmlIgnore]
        public string DocumentStatusSourceID { set { Status().SourceID = value; } }
        /// <summary>
        /// The column keeps the invoice name SourceBilling, but here it sets SourcePayment, parsed
        /// to SAFTPTSourcePayment.
        /// </summary>
        [XmlIgnore]
        public string SourceBilling { set { Status().SourcePayment = ColumnValue.Enum<SAFTPTSourcePayment>(value); } }
        /// <summary>
        /// Mechanism, amount and date all fill the first entry of PaymentMethod, made on first use;
        /// unlike invoice totals, the mechanism here does not replace the array.
        /// </summary>
        [XmlIgnore]
        public string PaymentMechanism { set { Method().PaymentMechanism = value; } }
        [XmlIgnore]
        public decimal PaymentAmount { set { Method().PaymentAmount = value; } }
        [XmlIgnore]
        public string PaymentDateString { set { Method().PaymentDate = ColumnValue.Date(value); } }

        SourceDocumentsPaymentsPaymentDocumentStatus Status()
        {
            return DocumentStatus ?? (DocumentStatus = new SourceDocumentsPaymentsPaymentDocumentStatus());
        }

        PaymentMethod Method()
        {
            return (PaymentMethod ?? (PaymentMethod = new[] { new PaymentMethod() }))[0];
        }
    }

    public partial class SourceDocumentsPaymentsPaymentLine
    {
        [XmlIgnore]
        public int DocumentId { get; set; }
        [XmlIgnore]
        public int DocumentDeviceId { get; set; }
        [XmlIgnore]
        public int TaxId { get; set; }
        [XmlIgnore]
        public decimal SettlementAmountValue
        {
            set
            {
                SettlementAmount = value;
                SettlementAmountSpecified = true;
            }
        }
        [XmlIgnore]
        public string ItemChoiceString { set { ItemElementName = ColumnValue.Enum<ItemChoiceType8>(value); } }
        /// <summary>
        /// Empty text sets nothing, as on invoice lines; otherwise both columns fill the first
        /// SourceDocumentID entry.
        /// </summary>
        [XmlIgnore]
        public string OriginatingOnString { set { if (!string.IsNullOrEmpty(value)) Source().OriginatingON = value; } }
        /// <summary>
        /// On payment lines the order date column sets the source document's InvoiceDate.
        /// </summary>
        [XmlIgnore]
        public string OrderDateString { set { if (!string.IsNullOrEmpty(value)) Source().InvoiceDate = ColumnValue.Date(value); } }

        SourceDocumentsPaymentsPaymentLineSourceDocumentID Source()
        {
            return (SourceDocumentID ?? (SourceDocumentID = new[] { new SourceDocumentsPaymentsPaymentLineSourceDocumentID() }))[0];
        }
    }

    public partial class SourceDocumentsPaymentsPaymentDocumentTotals
    {
        /// <summary>
        /// DocumentId and DocumentDeviceId tie these totals to their payment's Id and DeviceId.
        /// </summary>
        [XmlIgnore]
        public int DocumentId { get; set; }
        [XmlIgnore]
        public int DocumentDeviceId { get; set; }
    }
}
