/*
 * Billing document type, identified by a short code, with a fixed seed list of the types the
 * system knows. GenerateData builds a new array on each call, so a caller can change the returned
 * entries without affecting later calls.
 */
using System.Collections.Generic;

namespace EvneZo.POS.SAFT.Models
{
    public class BillingDocumentType
    {
        public int Id { get; set; }
        public int DeviceId { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }

        /// <summary>
        /// Returns 14 entries with Ids 1 to 12, then 14 and 15, and no Id 13. Every entry is
        /// active, DeviceId stays 0, and Name and Description are in Portuguese.
        /// </summary>
        public static IEnumerable<BillingDocumentType> GenerateData()
        {
            // Ids and Codes are each unique in this list. FT, FS and FR are invoices, ND and NC
            // are debit and credit notes, OC is a quote, GT to GD are transport and delivery
            // guides, RC is a receipt, and CM and NE come last.
            return new[]
            {
                new BillingDocumentType() { Id = 1, Code = "FT", Name = "Fatura", Description = "Fatura, emitida nos termos do artigo 36.º do Código do IVA", IsActive = true },
                new BillingDocumentType() { Id = 2, Code = "FS", Name = "Fatura simplificada", Description = "Fatura simplificada, emitida nos termos do artigo 40.º do Código do IVA", IsActive = true },
                new BillingDocumentType() { Id = 3, Code = "FR", Name = "Fatura-recibo", Description = "Fatura-recibo", IsActive = true },
                new BillingDocumentType() { Id = 4, Code = "ND", Name = "Nota de débito", Description = "Nota de débito", IsActive = true },
                new BillingDocumentType() { Id = 5, Code = "NC", Name = "Nota de crédito", Description = "Nota de crédito", IsActive = true },
                new BillingDocumentType() { Id = 6, Code = "OC", Name = "Orçamento", Description = "Orçamento", IsActive = true },
                new BillingDocumentType() { Id = 7, Code = "GT", Name = "Guia de transporte", Description = "Guia de transporte", IsActive = true },
                new BillingDocumentType() { Id = 8, Code = "GR", Name = "Guia de remessa", Description = "Guia de remessa", IsActive = true },
                new BillingDocumentType() { Id = 9, Code = "GA", Name = "Guia de movimentação", Description = "Guia de movimentação", IsActive = true },
                new BillingDocumentType() { Id = 10, Code = "GC", Name = "Guia de consignação", Description = "Guia de consignação", IsActive = true },
                new BillingDocumentType() { Id = 11, Code = "GD", Name = "Guia de devolução", Description = "Guia de devolução", IsActive = true },
                new BillingDocumentType() { Id = 12, Code = "RC", Name = "Recibo", Description = "Recibos", IsActive = true },
                new BillingDocumentType() { Id = 14, Code = "CM", Name = "Consulta mesa", Description = "Consulta mesa", IsActive = true },
                new BillingDocumentType() { Id = 15, Code = "NE", Name = "Nota Encomenda", Description = "Nota Encomenda", IsActive = true }
            };
        }
    }
}
