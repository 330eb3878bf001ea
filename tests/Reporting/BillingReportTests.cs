/*
 * Tests how the billing report binds its data and how the helper hides bands. A one-document array
 * becomes the data source of the report and of its taxes subreport, and its tax ID is replaced by
 * a label chosen by document type. Longer arrays only set the copy and quantity-sum parameters.
 * FormatUnusedFields changes band visibility on the report it is given.
 */
using System.Linq;
using DevExpress.XtraReports.UI;
using EvneZo.Erp.Models.Reporting;
using EvneZo.Erp.Models.Reporting.Reports.Billing;
using Xunit;

namespace EvneZo.Tests.Reporting
{
    public class BillingReportTests
    {
        [Theory]
        [InlineData(2, "Consumidor Final")]
        [InlineData(1, "---------")]
        public void OneDocumentIsBoundWithTheConsumerLabelOfItsType(int typeId, string label)
        {
            var report = new EvneZoBillingReport();
            var taxes = new XtraReport();
            // BoundDataSource also binds the subreport named documentTaxes in detailBand1, so the
            // test supplies one in order to check it.
            report.Bands["detailBand1"].Controls.Add(new XRSubreport { Name = "documentTaxes", ReportSource = taxes });
            var doc = new[] { new ReportBillingDocumentHeader { TypeId = typeId, CustomerTaxID = "999999990" } };

            report.BoundDataSource(doc, "Original", true);

            Assert.Equal("Original", report.Parameters["DocumentCopy"].Value);
            Assert.Equal(true, report.Parameters["ShowQtSum"].Value);
            Assert.Same(doc, report.DataSource);
            Assert.Same(doc, taxes.DataSource);
            // Type 2 gives the consumer label and type 1 a row of dashes, and either one
            // overwrites the header's own tax ID.
            Assert.Equal(label, doc[0].CustomerTaxID);
        }

        [Fact]
        public void ASequenceOfTwoDocumentsLeavesTheDataSourceButSetsTheParameters()
        {
            var report = new EvneZoBillingReport();

            report.BoundDataSource(new[] { new ReportBillingDocumentHeader(), new ReportBillingDocumentHeader() }, "Duplicado");
            report.BoundDataSource(new[] { new ReportBillingBudgetHeader(), new ReportBillingBudgetHeader() }, "Duplicado");
            report.BoundDataSource(new[] { new ReportBillingPurchaseOrderHeader(), new ReportBillingPurchaseOrderHeader() }, "Duplicado");

            Assert.Null(report.DataSource);
            Assert.Equal("Duplicado", report.Parameters["DocumentCopy"].Value);
            // These calls leave ShowQtSum out, and it ends false.
            Assert.Equal(false, report.Parameters["ShowQtSum"].Value);
        }

        [Fact]
        public void FormatUnusedFieldsHidesTheFalseFlagBandsThatTheReportHolds()
        {
            var report = new XtraReport();
            report.Bands.AddRange(new Band[] {
                new DetailBand { Name = "DetailDocuments" },
                new DetailBand { Name = "DetailTotalsByDocument" },
                new DetailBand { Name = "DetailTaxes" } });

            XtraReport result = ReportHelpers.FormatUnusedFields(report, false, true, false, false, false, false, false);

            Assert.Same(report, result);
            // The bands are read in the order they were added, so the expected visibility matches
            // the first three flags passed.
            Assert.Equal(new[] { false, true, false }, report.Bands.Select(b => b.Visible));
        }
    }
}
