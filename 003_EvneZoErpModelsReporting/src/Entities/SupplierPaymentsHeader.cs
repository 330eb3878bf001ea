/*
 * Groups a list of supplier payment lines under one document heading with a logo and a
 * certification number. The date is plain text, so nothing here parses or formats it.
 */
using System;
using System.Collections.Generic;
using EvneZo.Erp.Models.Reporting.Entities;

namespace EvneZo.Erp.Models.Reporting.Entities
{
    public class SupplierPaymentsHeader
    {
        public string DocumentTypeName
        {
            get;
            set;
        }

        public Byte[] BillingLogo
        {
            get;
            set;
        }

        public String Date
        {
            get;
            set;
        }

        public string SoftwareCertificationNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Null unless assigned, so readers must handle a missing list.
        /// </summary>
        public IEnumerable<SupplierPaymentsLines> Payments
        {
            get;
            set;
        }
    }
}
