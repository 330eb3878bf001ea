/*
 * Describes one billing document line and keeps most figures twice: as display strings
 * (VATPercentage, UnitPrice, Quantity, Discount, Total) and as decimal values. Nothing ties each
 * pair together, so whoever fills a line must set both sides for the text and the numbers to
 * agree.
 */
using System;

namespace EvneZo.Erp.Models.Reporting
{
    public class ReportBillingDocumentLines
    {
        public DateTime LineDate { get; set; }

        public string AssociatedDocument { get; set; }

        public string ProductCode { get; set; }

        public string VATPercentage { get; set; }

        public string UnitPrice { get; set; }

        public string Quantity { get; set; }

        public string Discount { get; set; }

        public string Total { get; set; }

        public string ProductName { get; set; }

        public string ProductSerialNumber { get; set; }

        public string Description { get; set; }

        public decimal VATPercentageValue { get; set; }

        public decimal UnitPriceValue { get; set; }

        public decimal QuantityValue { get; set; }

        public decimal DiscountValue { get; set; }

        /// <summary>
        /// Nullable, like TotalValue and Value, so a line with no withholding can leave it null
        /// instead of zero.
        /// </summary>
        public decimal? WithholdingTax { get; set; }

        public string WithholdingDescription { get; set; }

        public string ExemptionDetails { get; set; }

        public decimal? TotalValue { get; set; }

        public decimal? Value { get; set; }

        public string GroupName { get; set; }

        public string MeasureUnit { get; set; }
    }
}
