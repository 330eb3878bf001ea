/*
 * Holds one supplier payment row. Several values appear both as typed data and as text (Date and
 * DateString, DocumentDate and DocumentDateString), and the class derives neither from the other.
 */
using System;

namespace EvneZo.Erp.Models.Reporting.Entities
{
    public class SupplierPaymentsLines
    {
        public String DateString
        {
            get;
            set;
        }

        public DateTime Date
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }

        public string SupplierTaxID
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to 0 when unset.
        /// </summary>
        public int SupplierDeviceId
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Total and TotalToPay are independent values, and no relation between them is enforced
        /// here.
        /// </summary>
        public decimal Total
        {
            get;
            set;
        }

        public decimal TotalToPay
        {
            get;
            set;
        }

        public string Document
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so a row may carry no document date while its string form is still set.
        /// </summary>
        public DateTime? DocumentDate
        {
            get;
            set;
        }

        public String DocumentDateString
        {
            get;
            set;
        }

    }
}
