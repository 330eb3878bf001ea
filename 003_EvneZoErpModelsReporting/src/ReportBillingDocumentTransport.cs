/*
 * Holds transport details for a billing document: loading and unloading places with optional
 * dates, the document code and the vehicle.
 */
using System;

namespace EvneZo.Erp.Models.Reporting
{
    public class ReportBillingDocumentTransport
    {
        public DateTime? CargoDate { get; set; }
        public string CargoLocation { get; set; }
        public DateTime? DischargeDate { get; set; }
        public string DischargeLocation { get; set; }
        public string DocumentCode { get; set; }
        public string VehicleID { get; set; }
    }
}
