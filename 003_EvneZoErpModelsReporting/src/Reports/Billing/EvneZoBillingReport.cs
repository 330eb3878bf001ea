/*
 * Fills a DevExpress billing report from a single header record of one of three types and sets its
 * two parameters. Each BoundDataSource overload writes DocumentCopy and ShowQtSum first, then
 * binds the sequence only when it holds exactly one item. The document and budget overloads also
 * pass the report's data source to a nested "documentTaxes" subreport if one exists.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraReports.UI;
using System.ComponentModel;
using System.Collections;
using System.Linq;

namespace EvneZo.Erp.Models.Reporting.Reports.Billing
{
    public class EvneZoBillingReport : XtraReport
    {
        private TopMarginBand topMarginBand1;
        private DetailBand detailBand1;
        private BottomMarginBand bottomMarginBand1;
        private DevExpress.XtraReports.Parameters.Parameter DocumentCopy;
        private DevExpress.XtraReports.Parameters.Parameter ShowQtSum;

        public EvneZoBillingReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null or non-single input leaves DataSource and the subreport untouched, but the
        /// parameters are still set.
        /// </summary>
        public void BoundDataSource(IEnumerable<ReportBillingDocumentHeader> doc, string documentCopy = "", bool showQtSum = false)
        {
            Parameters["DocumentCopy"].Value = documentCopy;
            Parameters["ShowQtSum"].Value = showQtSum;

            if ((doc != null) && (doc.Count() == 1))
            {
                ReportBillingDocumentHeader header = doc.First();

                // The tax ID is overwritten on the header object itself: type 2 shows "Consumidor
                // Final", and any other type shows dashes.
                if (header.TypeId == 2)
                {
                    if (header.CustomerTaxID == "999999990")

                        header.CustomerTaxID = "Consumidor Final";
                }
                else
                {
                    if (header.CustomerTaxID == "999999990")

                        header.CustomerTaxID = "---------";
                }
                
                DataSource = doc;

                // The true argument searches nested controls, so the subreport can sit in any
                // band.
                var documentTaxes = (XRSubreport)FindControl("documentTaxes", true);

                if (documentTaxes != null)
                    documentTaxes.ReportSource.DataSource = this.DataSource;
            }
        }

        public void BoundDataSource(IEnumerable<ReportBillingBudgetHeader> doc, string documentCopy = "", bool showQtSum = false)
        {
            Parameters["DocumentCopy"].Value = documentCopy;
            Parameters["ShowQtSum"].Value = showQtSum;

            if ((doc != null) && (doc.Count() == 1))
            {
                DataSource = doc;
            }

            // This runs even when nothing was bound, so the subreport gets whatever DataSource the
            // report already held.
            var documentTaxes = (XRSubreport)FindControl("documentTaxes", true);

            if (documentTaxes != null)
                documentTaxes.ReportSource.DataSource = this.DataSource;
        }

        public void BoundDataSource(IEnumerable<ReportBillingPurchaseOrderHeader> doc, string documentCopy = "", bool showQtSum = false)
        {
            Parameters["DocumentCopy"].Value = documentCopy;
            Parameters["ShowQtSum"].Value = showQtSum;

            if ((doc != null) && (doc.Count() == 1))
            {
                DataSource = doc;
            }
        }

        /// <summary>
        /// Creates the parameters that the overloads look up by name, so it must run before them.
        /// </summary>
        private void InitializeComponent()
        {
            this.topMarginBand1 = new TopMarginBand();
            this.detailBand1 = new DetailBand();
            this.bottomMarginBand1 = new BottomMarginBand();
            this.DocumentCopy = new DevExpress.XtraReports.Parameters.Parameter();
            this.ShowQtSum = new DevExpress.XtraReports.Parameters.Parameter();
            ((ISupportInitialize)(this)).BeginInit();
            // 
            // topMarginBand1
            // 
            this.topMarginBand1.HeightF = 100F;
            this.topMarginBand1.Name = "topMarginBand1";
            // 
            // detailBand1
            // 
            this.detailBand1.HeightF = 100F;
            this.detailBand1.Name = "detailBand1";
            // 
            // bottomMarginBand1
            // 
            this.bottomMarginBand1.HeightF = 100F;
            this.bottomMarginBand1.Name = "bottomMarginBand1";
            // 
            // DocumentCopy
            // 
            this.DocumentCopy.Name = "DocumentCopy";
            this.DocumentCopy.Type = typeof(string);
            // 
            // ShowQtSum
            // 
            this.ShowQtSum.Name = "ShowQtSum";
            this.ShowQtSum.Type = typeof(bool);
            // 
            // EvneZoBillingReport
            // 
            this.Bands.AddRange(new Band[] {
                this.topMarginBand1,
                this.detailBand1,
                this.bottomMarginBand1});
            this.Parameters.AddRange(new DevExpress.XtraReports.Parameters.Parameter[] {
                this.DocumentCopy,
                this.ShowQtSum});
            this.Version = "12.2";
            ((ISupportInitialize)(this)).EndInit();
        }
    }
}
