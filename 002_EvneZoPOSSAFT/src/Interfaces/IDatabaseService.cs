/*
 * Data-access contract that supplies the parts of a SAF-T version 4 export: header, header
 * address, customers, products, tax table, sales invoices with their totals and lines, and
 * payments with their totals and lines. Most methods take a start and end date; the header address
 * and tax table take none.
 */
using System;
using System.Collections.Generic;
using EvneZo.POS.SaftV4;

namespace EvneZo.POS.SAFT.Interfaces
{
    public interface IDatabaseService
    {
        Header SaftGetHeaderV4(DateTime start, DateTime end);
        AddressStructurePT SaftGetHeaderAddressV4();
        Customer[] SaftGetCustomersV4(DateTime start, DateTime end);
        Product[] SaftGetProductsV4(DateTime start, DateTime end);
        TaxTableEntry[] SaftGetTaxTableEntriesV4();
        /// <summary>
        /// Invoices and their lines are also filtered by InvoiceType.
        /// </summary>
        IEnumerable<SourceDocumentsSalesInvoicesInvoice> SaftGetSourceDocumentsSalesInvoicesInvoiceV4(InvoiceType invoiceType, DateTime start, DateTime end);
        SourceDocumentsSalesInvoicesInvoiceDocumentTotals[] SaftGetSourceDocumentsSalesInvoicesInvoiceDocumentTotalsV4(DateTime start, DateTime end);
        IEnumerable<SourceDocumentsSalesInvoicesInvoiceLine> SaftGetSourceDocumentsSalesInvoicesInvoiceLineV4(InvoiceType invoiceType, DateTime start, DateTime end);
        SourceDocumentsPaymentsPaymentDocumentTotals[] SaftGetSourceDocumentsPaymentsPaymentDocumentTotalsV4(DateTime start, DateTime end);
        IEnumerable<SourceDocumentsPaymentsPayment> SaftGetSourceDocumentsPaymentsPaymentV4(DateTime start, DateTime end);
        IEnumerable<SourceDocumentsPaymentsPaymentLine> SaftGetSourceDocumentsPaymentsPaymentLineV4(DateTime start, DateTime end);
    }
}
