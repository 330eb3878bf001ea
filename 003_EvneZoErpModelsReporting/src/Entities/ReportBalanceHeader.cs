/*
 * Holds header data for a balance report as settable properties with no logic: organisation and
 * party details, start, current and maximum balances, and the document lines.
 */
using System;
using System.Collections.Generic;

namespace EvneZo.Erp.Models.Reporting.Entities
{
    public class ReportBalanceHeader
    {
        public string OrgName { get; set; }
        public string DocumentTypeName { get; set; }
        public Byte[] BillingLogo { get; set; }
        /// <summary>
        /// Stored as text, so any date formatting is done before assignment.
        /// </summary>
        public string Date { get; set; }
        public int DeviceId { get; set; }
        public string TaxID { get; set; }
        public string Name { get; set; }
        public decimal StartBalance { get; set; }
        public decimal Balance { get; set; }
        public decimal MaxBalance { get; set; }
        public string SoftwareCertificationNumber { get; set; }
        public IEnumerable<ReportBalanceDocuments> Documents { get; set; }
    }
}
