/*
 * Turns off sections of a DevExpress XtraReport according to seven flags, each tied to one band
 * looked up by name. The method changes the report it is given and returns that same instance, so
 * calls can be chained. It only ever sets Visible to false: a flag of true leaves the band as the
 * layout had it, so a band hidden earlier stays hidden.
 */
using DevExpress.XtraReports.UI;
using EvneZo.Erp.Models.Reporting;

namespace EvneZo.Erp.Models.Reporting
{
    public static class ReportHelpers
    {
        /// <summary>
        /// Band names must match the layout exactly; if a lookup yields null because the band is
        /// missing or renamed, that flag silently does nothing. For example, passing false only for
        /// totalsByCategory hides DetailTotalsByCategory alone.
        /// </summary>
        public static XtraReport FormatUnusedFields(
            XtraReport report,
            bool showDocumentsCreated,
            bool totalsByDocument,
            bool showCashDesckLines,
            bool totalsByCategory,
            bool totalsByPaymentMechanism,
            bool totalsByProduct,
            bool showTaxResume)
        {
            if (!showDocumentsCreated)
            {
                var group = report.Bands["DetailDocuments"];

                if (group != null)
                {
                    group.Visible = false;
                }
            }
            if (!totalsByDocument)
            {
                var group = report.Bands["DetailTotalsByDocument"];

                if (group != null)
                {
                    group.Visible = false;
                }
            }
            // showCashDesckLines controls the DetailMovements band, not a band named after cash
            // lines.
            if (!showCashDesckLines)
            {
                var group = report.Bands["DetailMovements"];

                if (group != null)
                {
                    group.Visible = false;
                }
            }
            if (!totalsByCategory)
            {
                var group = report.Bands["DetailTotalsByCategory"];

                if (group != null)
                {
                    group.Visible = false;
                }
            }
            if (!totalsByPaymentMechanism)
            {
                var group = report.Bands["DetailTotalsByPayments"];

                if (group != null)
                {
                    group.Visible = false;
                }
            }
            if (!totalsByProduct)
            {
                var group = report.Bands["DetailTotalsByProduct"];

                if (group != null)
                {
                    group.Visible = false;
                }
            }
            if (!showTaxResume)
            {
                var group = report.Bands["DetailTaxes"];

                if (group != null)
                {
                    group.Visible = false;
                }
            }

            return report;
        }
    }
}
