/*
 * Builds a SAF-T audit XML for one date range from data supplied by IDatabaseService and writes it
 * to a file in the given folder. GenerateSaftPtFile assembles the AuditFile as Header, then
 * MasterFiles, then SourceDocuments (sales invoices first, then payments). Each loader that gets
 * missing data sets ErrorFound and logs through AddError, and later steps check ErrorFound to skip
 * their work. With no data error, the file is serialized as Windows-1252 and can then be checked
 * against a schema resource and by verifying each document's RSA/SHA-1 signature, which is chained
 * to the previous document's signature. The tax table, totals arrays and auditFile are kept in
 * fields and read across these steps.
 */
namespace EvneZo.POS.SAFT
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;
    using EvneZo.POS.SAFT.Interfaces;
    using EvneZo.POS.SAFT.Properties;
    using EvneZo.POS.SaftV4;

    /// <summary>
    /// An instance is tied to one date range. The tax table and the two totals arrays are cached on
    /// first load and reused, so a second GenerateSaftPtFile call on the same instance gets the
    /// same tax and totals data.
    /// </summary>
    public class SaftPtFileV1_04_01 : SaftPtFileBase
    {
        /// <summary>
        /// Source of every section: the header, master files, documents, lines and totals.
        /// </summary>
        private readonly IDatabaseService dataService;
        /// <summary>
        /// Filled by GetTaxTable while MasterFiles is built. GetTax reads it for every invoice and
        /// payment line, so lines can only be resolved after MasterFiles has been built.
        /// </summary>
        private TaxTableEntry[] taxes;
        /// <summary>
        /// Loaded once per instance and matched to each invoice by its DocumentId and
        /// DocumentDeviceId pair.
        /// </summary>
        private SourceDocumentsSalesInvoicesInvoiceDocumentTotals[] documentTotals;
        /// <summary>
        /// Loaded once per instance and matched to each payment by its DocumentId and
        /// DocumentDeviceId pair.
        /// </summary>
        private SourceDocumentsPaymentsPaymentDocumentTotals[] paymentTotals;
        /// <summary>
        /// Assigned before SourceDocuments are read, because invoice lines with no description take
        /// it from this file's product list.
        /// </summary>
        private AuditFile auditFile;

        /// <summary>
        /// beginDate and endDate are kept by the base class. They choose the file name and bound
        /// every data query.
        /// </summary>
        public SaftPtFileV1_04_01(DateTime beginDate, DateTime endDate, IDatabaseService dataService, ILogService log)
            : base(beginDate, endDate, log)
        {
            this.dataService = dataService;
        }

        /// <summary>
        /// Returns an empty string once the file is written and the optional checks have run
        /// without an exception. It returns "Erro" when writing or checking throws. When a data
        /// error stops the build before writing, it returns the collected ValidationsErrors text
        /// and creates no file.
        /// </summary>
        public string GenerateSaftPtFile(bool validateXML, string comment, string folder, string taxID)
        {
            string fileName;

            // The name depends on how the range falls. With both dates in the same month and year
            // it is SAFT_<taxID>_<year>_<month>. With the same year but different months it is
            // SAFT_<taxID>_<begin month>_<end month>, with no year. Otherwise it holds both month
            // names and both years. Month names come from "MMMM" in the current culture.
            if (this.beginDate.Month == this.endDate.Month && this.beginDate.Year == this.endDate.Year)
            {
                fileName = Path.Combine(folder, string.Format("SAFT_{0}_{1}_{2}.xml", taxID, this.beginDate.Year, this.beginDate.ToString("MMMM")));
            }
            else if (this.beginDate.Year == this.endDate.Year)
            {
                fileName = Path.Combine(folder, string.Format("SAFT_{0}_{1}_{2}.xml", taxID, this.beginDate.ToString("MMMM"), this.endDate.ToString("MMMM")));
            }
            else
            {
                fileName = Path.Combine(folder, string.Format("SAFT_{0}_{1}_{2}_{3}_{4}.xml", taxID, this.beginDate.ToString("MMMM"), this.beginDate.Year, this.endDate.ToString("MMMM"), this.endDate.Year));
            }

            this.AddInfo("Start Saft file: " + fileName);

            // The initializer runs Header, then MasterFiles. Invoice lines read MasterFiles.Product
            // from this.auditFile, so SourceDocuments are read once the field holds the file.
            this.auditFile = new AuditFile()
            {
                Header = this.GetHeader(),
                MasterFiles = this.GetMasterFiles()
            };
            this.auditFile.SourceDocuments = this.GetSourceDocuments();

            this.AddInfo("audit file created");

            // ErrorFound may have been set by any loader, tax lookup or line fill-in during the
            // build. In that case nothing is written.
            if (!this.ErrorFound)
            {
                // An empty comment keeps whatever HeaderComment the data service already put in
                // the header.
                if (!string.IsNullOrEmpty(comment))
                {
                    this.auditFile.Header.HeaderComment = comment;
                }

                // The writer declares the encoding in the XML prolog, so the file states code page
                // 1252 rather than UTF-8.
                XmlWriterSettings xmlCreationSettings = new XmlWriterSettings() { Encoding = Encoding.GetEncoding(1252), Indent = true };

                try
                {
                    // The using block disposes the writer and closes the file before the schema
                    // check reads it back from disk.
                    using (XmlWriter writer = XmlWriter.Create(fileName, xmlCreationSettings))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(AuditFile));
                        serializer.Serialize(writer, this.auditFile);
                        writer.Flush();
                    }

                    // The schema check reads the written file. The signature check works on the
                    // in-memory auditFile. Any exception from either ends in the catch below.
                    if (validateXML && !this.ErrorFound)
                    {
                        this.ValidateXml(fileName, Resources.SAFTPT1_04_01);
                        this.ValidateSaftHash(this.auditFile);
                    }
                }
                catch (Exception ex)
                {
                    // A malformed document number or signature text raised during the signature
                    // check also lands here.
                    this.AddError(ex);
                    return "Erro";
                }

                return string.Empty;
            }

            // Reached only when the build flagged a data error, so the caller gets the collected
            // messages instead of a file.
            return this.ValidationsErrors.ToString();
        }

        /// <summary>
        /// Taken from the data service as is. Only the date range is passed.
        /// </summary>
        private Header GetHeader()
        {
            return this.dataService.SaftGetHeaderV4(this.beginDate, this.endDate);
        }

        /// <summary>
        /// TaxTable is listed first in the initializer, so the tax cache is filled before Customer
        /// and Product and before any line needs a tax.
        /// </summary>
        private AuditFileMasterFiles GetMasterFiles()
        {
            return new AuditFileMasterFiles()
            {
                TaxTable = this.GetTaxTable(),
                Customer = this.GetCustomer(),
                Product = this.GetProduct()
            };
        }

        /// <summary>
        /// Payments are skipped once the invoice step has flagged an error. A section left null is
        /// omitted from the XML.
        /// </summary>
        private SourceDocuments GetSourceDocuments()
        {
            SourceDocuments completeDocuments = new SourceDocuments();
            if (!this.ErrorFound)
            {
                completeDocuments.SalesInvoices = this.GetSourceDocumentsSalesInvoices();
            }

            if (!this.ErrorFound)
            {
                completeDocuments.Payments = this.GetSourceDocumentsPayments();
            }

            return completeDocuments;
        }

        private Customer[] GetCustomer()
        {
            return this.dataService.SaftGetCustomersV4(this.beginDate, this.endDate);
        }

        private Product[] GetProduct()
        {
            return this.dataService.SaftGetProductsV4(this.beginDate, this.endDate);
        }

        /// <summary>
        /// A null result is not cached and not treated as an error here, so the next call queries
        /// again. Lines then fail in GetTax.
        /// </summary>
        private TaxTableEntry[] GetTaxTable()
        {
            if (this.taxes == null)
            {
                this.taxes = this.dataService.SaftGetTaxTableEntriesV4();
            }
            return this.taxes;
        }

        /// <summary>
        /// Totals are loaded before any invoice, because each invoice looks up its totals in
        /// documentTotals. Calling the types in the order FT, FR, FS, ND, NC groups the invoices by
        /// type in the file. The signature check compares each invoice with the one before it, so
        /// that grouping decides which invoices are chained.
        /// </summary>
        private SourceDocumentsSalesInvoices GetSourceDocumentsSalesInvoices()
        {
            SourceDocumentsSalesInvoices salesInvoices = new SourceDocumentsSalesInvoices();
            List<SourceDocumentsSalesInvoicesInvoice> documents = new List<SourceDocumentsSalesInvoicesInvoice>();

            this.LoadDocumentTotals();

            documents.AddRange(this.GetSourceDocumentsSalesInvoicesInvoice(InvoiceType.FT));
            documents.AddRange(this.GetSourceDocumentsSalesInvoicesInvoice(InvoiceType.FR));
            documents.AddRange(this.GetSourceDocumentsSalesInvoicesInvoice(InvoiceType.FS));
            documents.AddRange(this.GetSourceDocumentsSalesInvoicesInvoice(InvoiceType.ND));
            documents.AddRange(this.GetSourceDocumentsSalesInvoicesInvoice(InvoiceType.NC));

            // A null section is left out of the XML entirely, rather than written with zero
            // entries. After an error nothing is written, so the section is not totalled either.
            if (documents.Count == 0 || this.ErrorFound)
            {
                return null;
            }

            salesInvoices.NumberOfEntries = documents.Count.ToString();
            salesInvoices.Invoice = documents.ToArray();
            // Invoices with status A are left out of both sums. Each line counts toward credit or
            // debit according to its ItemElementName. For example, two counted invoices with
            // credit lines of 10.00 and 5.50, plus an A invoice with a credit line of 3.00, give a
            // TotalCredit of 15.50.
            salesInvoices.TotalCredit = documents.Where(l => l.DocumentStatus.InvoiceStatus != InvoiceStatus.A).SelectMany(l => l.Line).Where(l => l.ItemElementName == ItemChoiceType4.CreditAmount).Sum(l => l.Item);
            salesInvoices.TotalDebit = documents.Where(d => d.DocumentStatus.InvoiceStatus != InvoiceStatus.A).SelectMany(l => l.Line).Where(l => l.ItemElementName == ItemChoiceType4.DebitAmount).Sum(l => l.Item);
            return salesInvoices;
        }

        /// <summary>
        /// Loads the document headers of one type, then every line of that type in a single query,
        /// and attaches lines and totals to each document by its (Id, DeviceId) pair.
        /// </summary>
        private IEnumerable<SourceDocumentsSalesInvoicesInvoice> GetSourceDocumentsSalesInvoicesInvoice(InvoiceType invoiceType)
        {
            IEnumerable<SourceDocumentsSalesInvoicesInvoice> documents = this.LoadInvoices(invoiceType);

            if (this.ErrorFound)
            {
                // On error, returns whatever was loaded, or an empty array when the service gave
                // null, so the caller's AddRange still gets a collection.
                return documents?.ToArray() ?? Array.Empty<SourceDocumentsSalesInvoicesInvoice>();
            }

            if (documents != null && documents.Any())
            {
                // Only queried when the type has documents. An empty line set counts as an error,
                // so the loop below stops at its first check.
                IEnumerable<SourceDocumentsSalesInvoicesInvoiceLine> documentLines = this.LoadInvoicesLines(invoiceType);

                foreach (SourceDocumentsSalesInvoicesInvoice document in documents)
                {
                    if (this.ErrorFound)
                    {
                        break;
                    }

                    // A document is keyed by both Id and DeviceId, so a line with the same Id from
                    // another device is not attached.
                    document.Line = documentLines.Where(l => l.DocumentId == document.Id && l.DocumentDeviceId == document.DeviceId).ToArray();
                    // Left null when the totals array has no entry for this document.
                    document.DocumentTotals = this.documentTotals.Where(t => t.DocumentId == document.Id && t.DocumentDeviceId == document.DeviceId).FirstOrDefault();

                    // The counter advances for every line, so a line without a number gets its
                    // 1-based position. For example, with lines numbered "", "5", "", the lines
                    // become "1", "5", "3".
                    int lineNumber = 1;
                    foreach (SourceDocumentsSalesInvoicesInvoiceLine line in document.Line)
                    {
                        if (this.ErrorFound)
                        {
                            break;
                        }

                        // Uses the description of the first master product with the same
                        // ProductCode.
                        if (string.IsNullOrEmpty(line.ProductDescription))
                        {
                            line.ProductDescription = this.auditFile.MasterFiles.Product.Where(p => p.ProductCode == line.ProductCode).FirstOrDefault().ProductDescription;
                        }

                        // Falls back to the product description, which by this point may itself
                        // have been filled in from the master list.
                        if (string.IsNullOrEmpty(line.Description))
                        {
                            line.Description = line.ProductDescription;
                        }

                        if (string.IsNullOrEmpty(line.LineNumber))
                        {
                            line.LineNumber = lineNumber.ToString();
                        }

                        // An unknown tax id returns null and sets ErrorFound. That stops the
                        // remaining lines and documents and prevents the file from being written.
                        line.Tax = this.SelectTax(line.TaxId);

                        lineNumber++;
                    }
                }
            }

            // Not null here, because a null result set ErrorFound and returned above.
            return documents.ToArray();
        }

        /// <summary>
        /// Mirrors the invoice section for receipts. Totals are loaded before any payment looks
        /// them up.
        /// </summary>
        private SourceDocumentsPayments GetSourceDocumentsPayments()
        {
            SourceDocumentsPayments payments = new SourceDocumentsPayments();
            List<SourceDocumentsPaymentsPayment> documents = new List<SourceDocumentsPaymentsPayment>();

            this.LoadPaymentTotals();

            documents.AddRange(this.GetSourceDocumentsPaymentsDocument());

            if (documents.Count == 0 || this.ErrorFound)
            {
                return null;
            }

            payments.NumberOfEntries = documents.Count.ToString();
            payments.Payment = documents.ToArray();
            // Payments with status A are excluded. Lines count toward credit or debit according to
            // their ItemElementName.
            payments.TotalCredit = documents.Where(l => l.DocumentStatus.PaymentStatus != PaymentStatus.A).SelectMany(l => l.Line).Where(l => l.ItemElementName == ItemChoiceType8.CreditAmount).Sum(l => l.Item);
            payments.TotalDebit = documents.Where(d => d.DocumentStatus.PaymentStatus != PaymentStatus.A).SelectMany(l => l.Line).Where(l => l.ItemElementName == ItemChoiceType8.DebitAmount).Sum(l => l.Item);
            return payments;
        }

        /// <summary>
        /// Same flow as the invoice loader, but with a single query for payments and one for their
        /// lines, with no per-type split.
        /// </summary>
        private IEnumerable<SourceDocumentsPaymentsPayment> GetSourceDocumentsPaymentsDocument()
        {
            IEnumerable<SourceDocumentsPaymentsPayment> documents = this.LoadPayments();

            if (this.ErrorFound)
            {
                return documents?.ToArray() ?? Array.Empty<SourceDocumentsPaymentsPayment>();
            }

            if (documents != null && documents.Any())
            {
                IEnumerable<SourceDocumentsPaymentsPaymentLine> documentLines = this.LoadPaymentsLines();

                foreach (SourceDocumentsPaymentsPayment document in documents)
                {
                    if (this.ErrorFound)
                    {
                        break;
                    }

                    // Matched by the (Id, DeviceId) pair, as with invoices.
                    document.Line = documentLines.Where(l => l.DocumentId == document.Id && l.DocumentDeviceId == document.DeviceId).ToArray();
                    document.DocumentTotals = this.paymentTotals.Where(t => t.DocumentId == document.Id && t.DocumentDeviceId == document.DeviceId).FirstOrDefault();

                    int lineNumber = 1;
                    foreach (SourceDocumentsPaymentsPaymentLine line in document.Line)
                    {
                        if (this.ErrorFound)
                        {
                            break;
                        }

                        if (string.IsNullOrEmpty(line.LineNumber))
                        {
                            line.LineNumber = lineNumber.ToString();
                        }

                        // Only RC payments get a line tax, built as a PaymentTax. For other types,
                        // the exemption code and reason are set to null so they are left out of
                        // the XML.
                        if (document.PaymentType == PaymentType.RC)
                        {
                            line.Tax = this.SelectPaymentTax(line.TaxId);
                        }
                        else
                        {
                            line.TaxExemptionCode = null;
                            line.TaxExemptionReason = null;
                        }

                        lineNumber++;
                    }
                }
            }

            return documents.ToArray();
        }

        /// <summary>
        /// A null result is a data error. An empty collection is not, so a type with no documents
        /// in the range just adds nothing.
        /// </summary>
        private IEnumerable<SourceDocumentsSalesInvoicesInvoice> LoadInvoices(InvoiceType invoiceType)
        {
            IEnumerable<SourceDocumentsSalesInvoicesInvoice> result = this.dataService.SaftGetSourceDocumentsSalesInvoicesInvoiceV4(invoiceType, this.beginDate, this.endDate);

            if (result == null)
            {
                this.ErrorFound = true;
                this.AddError(string.Format("Erro dados: Não foi possível obter os documentos do tipo {0}", invoiceType));
            }

            return result;
        }

        /// <summary>
        /// An empty result also counts as an error here, because this is only called when the type
        /// has documents.
        /// </summary>
        private IEnumerable<SourceDocumentsSalesInvoicesInvoiceLine> LoadInvoicesLines(InvoiceType invoiceType)
        {
            IEnumerable<SourceDocumentsSalesInvoicesInvoiceLine> result = this.dataService.SaftGetSourceDocumentsSalesInvoicesInvoiceLineV4(invoiceType, this.beginDate, this.endDate);

            if (result == null || !result.Any())
            {
                this.ErrorFound = true;
                this.AddError(string.Format("Erro dados: Não foi possível obter as linhas dos documentos do tipo {0}", invoiceType));
            }

            return result;
        }

        /// <summary>
        /// The service is queried only while the cache is null. A null result is reported on every
        /// call. An empty array is accepted, and invoices then get null DocumentTotals.
        /// </summary>
        private void LoadDocumentTotals()
        {
            if (this.documentTotals == null)
            {
                this.documentTotals = this.dataService.SaftGetSourceDocumentsSalesInvoicesInvoiceDocumentTotalsV4(this.beginDate, this.endDate);
            }

            if (this.documentTotals == null)
            {
                this.ErrorFound = true;
                this.AddError("Erro dados: Não foi possível obter os totais dos documentos");
            }
        }

        /// <summary>
        /// Same caching and error rule as LoadDocumentTotals, for payment totals.
        /// </summary>
        private void LoadPaymentTotals()
        {
            if (this.paymentTotals == null)
            {
                this.paymentTotals = this.dataService.SaftGetSourceDocumentsPaymentsPaymentDocumentTotalsV4(this.beginDate, this.endDate);
            }

            if (this.paymentTotals == null)
            {
                this.ErrorFound = true;
                this.AddError("Erro dados: Não foi possível obter os totais dos recibos");
            }
        }

        /// <summary>
        /// Called only when payments exist, so an empty line set is a data error.
        /// </summary>
        private IEnumerable<SourceDocumentsPaymentsPaymentLine> LoadPaymentsLines()
        {
            IEnumerable<SourceDocumentsPaymentsPaymentLine> result = this.dataService.SaftGetSourceDocumentsPaymentsPaymentLineV4(this.beginDate, this.endDate);

            if (result == null || !result.Any())
            {
                this.ErrorFound = true;
                this.AddError("Erro dados: Não foi possível obter as linhas dos documentos do tipo RC");
            }

            return result;
        }

        /// <summary>
        /// A null result is a data error. An empty collection means no payments, and the Payments
        /// section is then left out.
        /// </summary>
        private IEnumerable<SourceDocumentsPaymentsPayment> LoadPayments()
        {
            IEnumerable<SourceDocumentsPaymentsPayment> result = this.dataService.SaftGetSourceDocumentsPaymentsPaymentV4(this.beginDate, this.endDate);

            if (result == null)
            {
                this.ErrorFound = true;
                this.AddError("Erro dados: Não foi possível obter os documentos do tipo RC");
            }

            return result;
        }

        /// <summary>
        /// Turns a missing tax into a logged data error naming the id, and sets ErrorFound.
        /// </summary>
        private Tax SelectTax(int taxId)
        {
            Tax requestedTax = this.GetTax(taxId);

            if (requestedTax == null)
            {
                this.ErrorFound = true;
                this.AddError(string.Format("Erro dados: Não está definida a taxa de iva de {0} na configuração.", taxId));
                return null;
            }

            return requestedTax;
        }

        /// <summary>
        /// Copies code, region, type and amount from the resolved Tax. ItemElementName is set to
        /// TaxPercentage rather than copied.
        /// </summary>
        private PaymentTax SelectPaymentTax(int taxId)
        {
            Tax requestedTax = this.GetTax(taxId);

            if (requestedTax == null)
            {
                this.ErrorFound = true;
                this.AddError(string.Format("Erro dados: Não está definida a taxa de iva de {0} na configuração.", taxId));
                return null;
            }

            return new PaymentTax()
            {
                TaxCode = requestedTax.TaxCode,
                TaxCountryRegion = requestedTax.TaxCountryRegion,
                Item = requestedTax.Item,
                ItemElementName = ItemChoiceType.TaxPercentage,
                TaxType = requestedTax.TaxType
            };
        }

        /// <summary>
        /// Reads the cached tax table. It must run after GetTaxTable has filled this.taxes.
        /// </summary>
        private Tax GetTax(int taxId)
        {
            Tax requestedTax = null;
            // Tax id 0 means the entry coded "NS" with a value of 0. Any other id must match TaxId
            // exactly. With no match the result is null, which the callers report.
            if (taxId == 0)
            {
                requestedTax = this.taxes.Where(c => c.TaxCode == "NS" && c.Item == 0).FirstOrDefault()?.GetTax();
            }
            else
            {
                requestedTax = this.taxes.Where(c => c.TaxId == taxId).FirstOrDefault()?.GetTax();
            }

            return requestedTax;
        }

        /// <summary>
        /// Checks the signature chain of each document section present. The key is built from an
        /// XML string that holds only a modulus and an exponent, so it can verify signatures but
        /// not create them.
        /// </summary>
        private void ValidateSaftHash(AuditFile auditFile)
        {
            using (SHA1 hasher = SHA1.Create())
            using (RSACryptoServiceProvider rsaCryptokey = new RSACryptoServiceProvider(1024))
            {
                rsaCryptokey.FromXmlString("<RSAKeyValue><Modulus>vU9AbSDUgXjuKEHl8UaYWfboVz0YRnMMspGHxZ59aJSEYwMYPNsmakNBS9is3+BGXd3AVlthaPmNW5BUuzICNyCQ+DldQ9dP8jr7xcyv1+E5xrMobF8+4xD2ST+DuAUw41ZTCZA3/r47BXonF/DWx+PpVhS68zorDWiJZUJGVg8=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>");

                // One buffer is reused for every document. BuildHash clears it before writing.
                StringBuilder toHash = new StringBuilder();

                if (auditFile.SourceDocuments.SalesInvoices != null)
                {
                    for (int i = 0; i < auditFile.SourceDocuments.SalesInvoices.Invoice.Length; i++)
                    {
                        SourceDocumentsSalesInvoicesInvoice invoice = auditFile.SourceDocuments.SalesInvoices.Invoice[i];

                        bool toHashCurrent = true;

                        // A document is verified only when the one before it has the same type and
                        // a number after the '/' exactly one higher. For example, "FT A/15" after
                        // "FT A/14" is checked against the signature of "FT A/14". The first
                        // document of a type, and any document after a gap, is not checked. A
                        // number without a '/' or with a non-numeric suffix throws.
                        if (i == 0 || invoice.InvoiceType != auditFile.SourceDocuments.SalesInvoices.Invoice[i - 1].InvoiceType
                            || Convert.ToInt32(invoice.InvoiceNo.Split('/')[1]) != Convert.ToInt32(auditFile.SourceDocuments.SalesInvoices.Invoice[i - 1].InvoiceNo.Split('/')[1]) + 1)
                        {
                            toHashCurrent = false;
                        }

                        // An empty signature is reported as a data error, and that document is not
                        // verified.
                        if (toHashCurrent && this.HashExists(invoice.Hash, invoice.InvoiceNo))
                        {
                            // The previous document's signature is the last field, which links
                            // each signature to its predecessor.
                            this.BuildHash(toHash, invoice.InvoiceDate, invoice.SystemEntryDate, invoice.InvoiceNo, invoice.DocumentTotals.GrossTotal, toHashCurrent ? auditFile.SourceDocuments.SalesInvoices.Invoice[i - 1].Hash : "");

                            this.IsHashValid(toHash.ToString(), invoice.Hash, rsaCryptokey, hasher, invoice.InvoiceNo);
                        }
                    }
                }

                if (auditFile.SourceDocuments.MovementOfGoods != null)
                {
                    for (int i = 0; i < auditFile.SourceDocuments.MovementOfGoods.StockMovement.Length; i++)
                    {
                        SourceDocumentsMovementOfGoodsStockMovement moveStock = auditFile.SourceDocuments.MovementOfGoods.StockMovement[i];

                        bool toHashCurrent = true;

                        // Same chaining rule as for invoices, by MovementType and DocumentNo.
                        if (i == 0 || moveStock.MovementType != auditFile.SourceDocuments.MovementOfGoods.StockMovement[i - 1].MovementType
                            || Convert.ToInt32(moveStock.DocumentNo.Split('/')[1]) != Convert.ToInt32(auditFile.SourceDocuments.MovementOfGoods.StockMovement[i - 1].DocumentNo.Split('/')[1]) + 1)
                        {
                            toHashCurrent = false;
                        }

                        if (toHashCurrent && this.HashExists(moveStock.Hash, moveStock.DocumentNo))
                        {
                            this.BuildHash(toHash, moveStock.DocumentDate, moveStock.SystemEntryDate, moveStock.DocumentNo, moveStock.DocumentTotals.GrossTotal, toHashCurrent ? auditFile.SourceDocuments.MovementOfGoods.StockMovement[i - 1].Hash : "");

                            this.IsHashValid(toHash.ToString(), moveStock.Hash, rsaCryptokey, hasher, moveStock.DocumentNo);
                        }
                    }
                }

                if (auditFile.SourceDocuments.WorkingDocuments != null)
                {
                    for (int i = 0; i < auditFile.SourceDocuments.WorkingDocuments.WorkDocument.Length; i++)
                    {
                        SourceDocumentsWorkingDocumentsWorkDocument workDocument = auditFile.SourceDocuments.WorkingDocuments.WorkDocument[i];

                        bool toHashCurrent = true;

                        // Same chaining rule as for invoices, by WorkType and DocumentNumber.
                        if (i == 0 || workDocument.WorkType != auditFile.SourceDocuments.WorkingDocuments.WorkDocument[i - 1].WorkType
                            || Convert.ToInt32(workDocument.DocumentNumber.Split('/')[1]) != Convert.ToInt32(auditFile.SourceDocuments.WorkingDocuments.WorkDocument[i - 1].DocumentNumber.Split('/')[1]) + 1)
                        {
                            toHashCurrent = false;
                        }

                        if (toHashCurrent && this.HashExists(workDocument.Hash, workDocument.DocumentNumber))
                        {
                            this.BuildHash(toHash, workDocument.WorkDate, workDocument.SystemEntryDate, workDocument.DocumentNumber, workDocument.DocumentTotals.GrossTotal, toHashCurrent ? auditFile.SourceDocuments.WorkingDocuments.WorkDocument[i - 1].Hash : "");

                            this.IsHashValid(toHash.ToString(), workDocument.Hash, rsaCryptokey, hasher, workDocument.DocumentNumber);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false and sets ErrorFound when the signature text is null or empty.
        /// </summary>
        private bool HashExists(string hash, string documentNo)
        {
            if (string.IsNullOrEmpty(hash))
            {
                this.ErrorFound = true;
                this.AddError(string.Format("Erro dados: A assinatura do documento {0} não existe.", documentNo));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Produces "date;systemEntry;number;total;previousSignature", with dates as yyyy-MM-dd and
        /// yyyy-MM-ddTHH:mm:ss. The total always has two decimals and a dot, whatever the culture,
        /// so 123.4 becomes "123.40".
        /// </summary>
        private void BuildHash(StringBuilder toHash, DateTime documentDate, DateTime systemEntryDate, string documentNo, decimal documentTotal, string hashAnterior)
        {
            toHash.Remove(0, toHash.Length);
            toHash.AppendFormat("{0};{1};{2};{3};{4}", documentDate.ToString("yyyy-MM-dd"), systemEntryDate.ToString("yyyy-MM-ddTHH:mm:ss"), documentNo, documentTotal.ToString("0.00", CultureInfo.InvariantCulture), hashAnterior);
        }

        /// <summary>
        /// The file's signature is Base64-decoded into bytes. VerifyData hashes the UTF-8 bytes of
        /// the built text with the given SHA-1 instance and checks them against those bytes with
        /// the public key. Invalid Base64 throws instead of returning false.
        /// </summary>
        private bool IsHashValid(string generatedHash, string fileHash, RSACryptoServiceProvider rsaCryptokey, object hasher, string documentNo)
        {
            byte[] dataToVerify = Encoding.UTF8.GetBytes(generatedHash);
            byte[] hash = Convert.FromBase64String(fileHash);

            if (!rsaCryptokey.VerifyData(dataToVerify, hasher, hash))
            {
                this.ErrorFound = true;
                this.AddError(string.Format("Erro dados: A assinatura do documento {0} é inválida.", documentNo));

                return false;
            }

            return true;
        }
    }
}
