/*
 * Carries one supplier document for reporting: its type name, code and date, the organization and
 * supplier identity, three decimal totals and its ReportSupplierDocLine sequence. Nothing here
 * computes anything, so Total, TaxTotal and AffectedTotal are stored as given and never checked
 * against the lines. Until set, SupplierDeviceId reads 0 and the lines are null.
 */
using EvneZo.Erp.Models.Reporting;
using EvneZo.Erp.Models.Reporting.Entities;
using System;
using System.Collections.Generic;

namespace EvneZo.Erp.Models.Reporting.Entities
{
    public class ReportSupplierDocHeader
    {
        public string DocumentTypeName { get; set; }

        public string DocCode { get; set; }

        public DateTime DocumentDate { get; set; }

        public byte[] BillingLogo { get; set; }

        public decimal Total { get; set; }

        public decimal TaxTotal { get; set; }

        public decimal AffectedTotal { get; set; }

        public string OrgName { get; set; }

        public string OrgBusinessName { get; set; }

        public string OrgTaxRegistrationNumber { get; set; }

        public string SupplierName { get; set; }

        public string SupplierTaxID { get; set; }

        public string SoftwareCertificationNumber { get; set; }

        public int SupplierDeviceId { get; set; }

        public IEnumerable<ReportSupplierDocLine> ReportSupplierDocLines { get; set; }
    }
}
