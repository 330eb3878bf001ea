/*
 * Carries the data for a billing summary report: header details such as logo bytes, software
 * identification and a date range, one overall totals object, the list of documents, and totals
 * grouped by document, tax, category, payment and product.
 */
using System;
using System.Collections.Generic;

namespace EvneZo.Erp.Models.Reporting
{
    public class ReportBillingResumeHeader : BillingReportBase
    {
        public byte[] BillingLogo { get; set; }

        public string OrganizationAddress { get; set; }

        public string SoftwareCertificationNumber { get; set; }

        public string SoftwareName { get; set; }

        /// <summary>
        /// Both bounds are nullable, so the range may be open at either end or absent.
        /// </summary>
        public Nullable<DateTime> StartDate { get; set; }

        public Nullable<DateTime> EndDate { get; set; }

        public ReportBillingResumeTotals Totals { get; set; }

        public IEnumerable<ReportBillingResumeDocuments> Documents { get; set; }

        /// <summary>
        /// These groupings are IEnumerable and may be lazy sequences, evaluated again on each read.
        /// </summary>
        public IEnumerable<ReportBillingResumeTotalsByDoc> TotalsByDoc { get; set; } 
        
        //TAX
        public IEnumerable<ReportBillingResumeTotalsByTaxes> TotalsByTaxes { get; set; }

        public IEnumerable<ReportBillingResumeTotalsByCategory> TotalsByCategory { get; set; }

        public IEnumerable<ReportBillingResumeTotalsByPayments> TotalsByPayments { get; set; }

        public IEnumerable<ReportBillingResumeTotalsByProduct> TotalsByProduct { get; set; } 
    }
}
