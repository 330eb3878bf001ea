/*
 * Extends BillingReportBase with what one cash-desk report shows: a single Totals object, six row
 * sequences (documents, per-document totals, movements, and totals by category, payment and
 * product), a logo and address, identifiers and the period covered.
 */
using System;
using System.Collections.Generic;

namespace EvneZo.Erp.Models.Reporting
{
    public class WorkingCashDeskHeader : BillingReportBase
    {
        public WorkingCashDeskTotals Totals { get; set; }

        public IEnumerable<WorkingCashDeskDocuments> Documents { get; set; }

        public IEnumerable<WorkingCashDeskTotalsByDoc> TotalsByDoc { get; set; }

        public IEnumerable<WorkingCashDeskMovements> Movements { get; set; }

        public IEnumerable<WorkingCashDeskTotalsByCategory> TotalsByCategory { get; set; }

        public IEnumerable<WorkingCashDeskTotalsByPayments> TotalsByPayments { get; set; }

        public IEnumerable<WorkingCashDeskTotalsByProduct> TotalsByProduct { get; set; }

        public byte[] BillingLogo { get; set; }

        public string OrganizationAddress { get; set; }

        public string UserId { get; set; }

        public DateTime StartDate { get; set; }

        /// <summary>
        /// Unlike StartDate, this is nullable, so consumers must handle a period with no end
        /// recorded.
        /// </summary>
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Balances are text, not decimals, so any arithmetic on them needs parsing first.
        /// </summary>
        public string OpeningBalance { get; set; }

        public string Number { get; set; }

        public string SoftwareCertificationNumber { get; set; }

        public string SoftwareName { get; set; }

        public string DeviceMame { get; set; }

        public string ClosingBalance { get; set; }
    }
}
