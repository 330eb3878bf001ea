/*
 * Extends BillingReportBase with data for a summary over the StartDate to EndDate range: a logo,
 * certification number and size text, plus four sequences holding products, detailed product rows,
 * clients and sellers. No property has an initializer, so any sequence that is not set stays null
 * and consumers must check it.
 */
using EvneZo.Erp.Models.Reporting;
using EvneZo.Erp.Models.Reporting.Entities;
using System;
using System.Collections.Generic;

namespace EvneZo.Erp.Models.Reporting.Entities
{
    public class ReportPurchaseOrderResumeHeader : BillingReportBase
    {
        public byte[] BillingLogo { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public string SoftwareCertificationNumber { get; set; }

        public string AvailableSizes { get; set; }

        public IEnumerable<ReportPurchaseOrderResumeProducts> Products { get; set; }

        public IEnumerable<ReportBillingPurchaseOrderResumeProductsDetail> ProductsDetailed { get; set; }

        public IEnumerable<ReportPurchaseOrderResumeClients> Clients { get; set; }

        public IEnumerable<ReportPurchaseOrderResumeSeller> Seller { get; set; }
    }
}
