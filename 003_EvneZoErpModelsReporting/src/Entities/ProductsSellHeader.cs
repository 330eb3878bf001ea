/*
 * Holds the header of a products-sold report: a date range, organization details, logo bytes,
 * totals, and separate sale and credit line sequences. It has only auto-properties and no
 * behavior.
 */
using System;
using System.Collections.Generic;
using EvneZo.Erp.Models.Reporting;

namespace EvneZo.Erp.Models.Reporting.Entities
{
    public class ProductsSellHeader : BillingReportBase
    {
        public Byte[] BillingLogo { get; set; }

        public string OrganizationAddress { get; set; }

        public string Number { get; set; }

        /// <summary>
        /// StartDate and EndDate default to DateTime.MinValue if unset.
        /// </summary>
        public System.DateTime StartDate { get; set; }

        public System.DateTime EndDate { get; set; }

        public string SoftwareName { get; set; }

        /// <summary>
        /// Totals exist both as decimals and as strings, and nothing here keeps each pair in step.
        /// </summary>
        public decimal TotalProductsValue { get; set; }

        public decimal TotalQtProductsValue { get; set; }

        public string TotalProducts { get; set; }

        public string TotalQtProducts { get; set; }

        public IEnumerable<ProductsSellProducts> ProductsSell { get; set; }

        public IEnumerable<ProductsSellProducts> ProductsCredit { get; set; }

    }
}
