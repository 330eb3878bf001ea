/*
 * Exercises the SAF-T export against the seeded database: generating and validating the March
 * file, the faults that stop it or get reported, and file naming by period. It also covers the
 * services the export uses: logging, address text, customer merging, document types, rounding,
 * decryption and reader helpers. xUnit builds this class anew for every test, so the constructor
 * rebuilds the database and deletes the previous export each time, and a test sees only its own
 * changes to rows.
 */
using System;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using EvneZo.POS.SAFT;
using EvneZo.POS.SAFT.Infrastructure;
using EvneZo.POS.SAFT.Models;
using Xunit;

namespace EvneZo.Tests.Saft
{
    public class SaftTests : IClassFixture<PosDatabase>
    {
        static readonly XNamespace Ns = "urn:OECD:StandardAuditFile-Tax:PT_1.04_01";
        static readonly DateTime March1 = new DateTime(2023, 3, 1);
        static readonly DateTime March31 = new DateTime(2023, 3, 31);
        readonly PosDatabase db;

        public SaftTests(PosDatabase db)
        {
            this.db = db;
            db.Create();
            File.Delete(MarchFile);
            // Invariant culture keeps number formats in the XML and in the assertions the same on
            // any machine.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// A one-month period is named by tax ID, year and month name.
        /// </summary>
        string MarchFile => Path.Combine(db.Home, "SAFT_500000000_2023_March.xml");

        [Fact]
        public void GenerateWritesTheAuditFileOfThePeriod()
        {
            string result = db.Saft(March1, March31).GenerateSaftPtFile(false, "Exportado", db.Home, "500000000");

            // An empty string means success; on failure the result carries the error text, as the
            // data-fault test shows.
            Assert.Equal(string.Empty, result);
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"windows-1252\"?>", File.ReadAllText(MarchFile));
            XElement file = XDocument.Load(MarchFile).Root;
            XElement header = file.Element(Ns + "Header");
            Assert.Equal("EvneZo Demo Lda", header.Element(Ns + "CompanyName").Value);
            // The address detail joins street, building number and floor, then the postal code
            // with its extension and the zip designation.
            Assert.Equal("Rua Augusta nº 5 2º, 1000-100 Lisboa", header.Element(Ns + "CompanyAddress").Element(Ns + "AddressDetail").Value);
            Assert.Equal("210000000", header.Element(Ns + "Telephone").Value);
            Assert.Equal("Exportado", header.Element(Ns + "HeaderComment").Value);
            XElement master = file.Element(Ns + "MasterFiles");
            XElement customer = Assert.Single(master.Elements(Ns + "Customer"));
            // The customer's name and tax ID come out decrypted with the device key.
            Assert.Equal("Ana Silva", customer.Element(Ns + "CompanyName").Value);
            Assert.Equal("123456789", customer.Element(Ns + "CustomerTaxID").Value);
            Assert.Equal(new[] { "NOR", "NS" }, master.Descendants(Ns + "TaxCode").Select(e => e.Value));
            // The description expected for NS is not the one stored in the Vat row.
            Assert.Equal(new[] { "Taxa normal", "Isento de IVA" }, master.Descendants(Ns + "TaxTableEntry").Select(e => e.Element(Ns + "Description").Value));
            Assert.Equal("Cafe", Assert.Single(master.Elements(Ns + "Product")).Element(Ns + "ProductDescription").Value);
            XElement sales = file.Descendants(Ns + "SalesInvoices").Single();
            // InvoiceNo lists all three invoices, including cancelled A/3, and NumberOfEntries is
            // 3. TotalCredit counts only A/1 and A/2: 10 + 20 = 30.
            Assert.Equal(new[] { "FT A/1", "FT A/2", "FT A/3" }, sales.Descendants(Ns + "InvoiceNo").Select(e => e.Value));
            Assert.Equal("3", sales.Element(Ns + "NumberOfEntries").Value);
            Assert.Equal(30m, (decimal)sales.Element(Ns + "TotalCredit"));
            Assert.Equal("NOR", sales.Descendants(Ns + "Line").First().Element(Ns + "Tax").Element(Ns + "TaxCode").Value);
            XElement payments = file.Descendants(Ns + "Payments").Single();
            Assert.Equal("RC A/1", payments.Descendants(Ns + "PaymentRefNo").Single().Value);
            Assert.Equal("FT A/1", payments.Descendants(Ns + "OriginatingON").Single().Value);
            // Payments total 10, the net amount of RC A/1.
            Assert.Equal(10m, (decimal)payments.Element(Ns + "TotalCredit"));
        }

        [Fact]
        public void ValidationChecksTheSchemaAndTheSignatureOfEachFollowingDocument()
        {
            SaftPtFileV1_04_01 saft = db.Saft(March1, March31);

            // With validation on, generation still returns an empty string; the errors are
            // collected in ValidationsErrors instead.
            Assert.Equal(string.Empty, saft.GenerateSaftPtFile(true, null, db.Home, "500000000"));

            string[] errors = saft.ValidationsErrors.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
            // Every seeded document carries the same hash string, and errors are expected for A/2
            // and A/3 only, one line each.
            Assert.Equal(new[] { "Erro dados: A assinatura do documento FT A/2 é inválida.", "Erro dados: A assinatura do documento FT A/3 é inválida." }, errors);
        }

        [Fact]
        public void ASchemaFaultAndAMissingSignatureAreReported()
        {
            // A null CustomerName breaks the schema for every document, and A/2 also loses its
            // hash string.
            db.Run("UPDATE DocumentHeader SET CustomerName = NULL; UPDATE DocumentHeader SET HashString = NULL WHERE Id = 2;");
            SaftPtFileV1_04_01 saft = db.Saft(March1, March31);

            saft.GenerateSaftPtFile(true, null, db.Home, "500000000");

            string errors = saft.ValidationsErrors.ToString();
            // The schema error comes first, before the signature errors.
            Assert.Contains("CompanyName", errors.Split(Environment.NewLine)[0]);
            Assert.Contains("A assinatura do documento FT A/2 não existe.", errors);
            Assert.DoesNotContain("FT A/1", errors);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(4)]
        public void ADataFaultWritesNothingAndReturnsTheErrors(int documentId)
        {
            // Receipt lines are taxed under the cash VAT schema; a second receipt follows RC A/1.
            db.Run("UPDATE Organization SET CashVatSchema = 1;");
            db.Invoice(5, 12, 2, "2023-03-14 10:00:00", 1, 10);
            // Document 1 is an invoice and document 4 a receipt, so the unknown tax entry 99 is
            // tested on both paths.
            db.Run("UPDATE DocumentLine SET VatsHistoryId = 99 WHERE DocumentId = " + documentId + ";");

            string result = db.Saft(March1, March31).GenerateSaftPtFile(false, null, db.Home, "500000000");

            Assert.Contains("Não está definida a taxa de iva de 99 na configuração.", result);
            // A data fault stops the export before any file is written.
            Assert.False(File.Exists(MarchFile));
        }

        [Fact]
        public void ALineWithNoDescriptionTakesItsProductsOne()
        {
            db.Run("UPDATE DocumentLine SET ProductName = NULL, Description = NULL WHERE DocumentId = 1;");

            Assert.Equal(string.Empty, db.Saft(March1, March31).GenerateSaftPtFile(false, null, db.Home, "500000000"));

            XElement line = XDocument.Load(MarchFile).Root.Descendants(Ns + "Line").First();
            // With both line texts null, ProductDescription and Description both fall back to the
            // name in the Product row.
            Assert.Equal("Cafe", line.Element(Ns + "ProductDescription").Value);
            Assert.Equal("Cafe", line.Element(Ns + "Description").Value);
        }

        [Theory]
        [InlineData("2023-03-05", "2023-03-20", "SAFT_1_2023_March.xml")]
        [InlineData("2023-01-01", "2023-03-31", "SAFT_1_January_March.xml")]
        [InlineData("2022-12-01", "2023-01-31", "SAFT_1_December_2022_January_2023.xml")]
        public void TheFileIsNamedByItsSpan(string start, string end, string name)
        {
            // A span within one month adds the year. Months within one year are joined by name. A
            // span across years puts the year after each month. The tax ID passed here is 1.
            db.Saft(DateTime.Parse(start), DateTime.Parse(end)).GenerateSaftPtFile(false, null, db.Home, "1");

            Assert.True(File.Exists(Path.Combine(db.Home, name)));
        }

        [Fact]
        public void LogServiceAppendsLinesAndExceptionsToTheDaysFile()
        {
            db.Log.Log("first line");
            db.Log.Log(new InvalidOperationException("outer", new ArgumentException("inner")));

            // The log is one file per day under HOME/.config, which the fixture created.
            string log = File.ReadAllText(Path.Combine(db.Home, ".config", "SolRIASAFTLogs", DateTime.Today.ToString("yyyy-MM-dd") + ".log"));
            Assert.Contains(": first line", log);
            // An exception's message is written before its inner exception's message, and the
            // block ends with a closing marker.
            Assert.True(log.IndexOf(": outer") < log.IndexOf(": inner"));
            Assert.Contains("End Exception log", log);
        }

        [Fact]
        public void AddressesAreDescribedInOneLineOrForPrintingAndTheHeaderAddressHasItsCityAndRegion()
        {
            var service = db.Service();
            var address = new Address { BuildingNumber = "5", ZipCode = new ZipCode { Id = 2, Code = "1000", ZipCodeExtension = "100", DetailAddress = "Rua A", ZipCodeDesignation = "Lisboa" } };

            Assert.Equal("Rua A nº 5, 1000-100 Lisboa", service.GetAddressDescription(address));
            // Passing true splits the street and postal lines with a newline instead of a comma.
            Assert.Equal("Rua A nº 5" + Environment.NewLine + "1000-100 Lisboa", service.GetAddressDescription(address, true));
            // The zip code with Id 1 gives the unknown-address text, as it also does in the header
            // below.
            Assert.Equal("Desconhecido", service.GetAddressDescription(new Address { ZipCode = new ZipCode { Id = 1 } }));

            // Called after SaftGetHeaderV4, as the test does, SaftGetHeaderAddressV4 reports the
            // organization's city, region, postal code with extension and street.
            service.SaftGetHeaderV4(March1, March31);
            var company = service.SaftGetHeaderAddressV4();
            Assert.Equal(new[] { "Lisboa", "Lisboa", "1000-100", "Rua Augusta" }, new[] { company.City, company.Region, company.PostalCode, company.StreetName });

            db.Run("INSERT INTO ZipCode (Id, Code) VALUES (1, '0000'); UPDATE Address SET ZipCodeId = 1;");
            // Pointing the address at zip code 1 gives the unknown-address text; with no zip code
            // at all, the header has no company address.
            Assert.Equal("Desconhecido", service.SaftGetHeaderV4(March1, March31).CompanyAddress.AddressDetail);
            db.Run("UPDATE Address SET ZipCodeId = NULL;");
            Assert.Null(service.SaftGetHeaderV4(March1, March31).CompanyAddress);
        }

        [Fact]
        public void CustomersOfOneTaxIdAndNameAreMergedWhateverTheirCiphertext()
        {
            var customers = db.Service().SaftGetCustomersV4(March1, March31);

            // The four seeded documents each hold a separately encrypted tax ID and name, yet only
            // one customer is returned.
            Assert.Equal("Ana Silva", Assert.Single(customers).CompanyName);
        }

        [Fact]
        public void BillingDocumentTypesAreBroughtToTheStandardSetOnlyWhenTheirCountDiffers()
        {
            var service = db.Service();
            // Deleting type 15 changes the row count, and Ids 1 and 2 get a non-standard name.
            db.Run("DELETE FROM BillingDocumentType WHERE Id = 15; UPDATE BillingDocumentType SET Name = 'Antiga' WHERE Id IN (1, 2);");

            // The first call sees the count differ and rebuilds the standard set of 14 rows, which
            // restores type 1's name. Type 2 is then renamed again, and the count now matches, so
            // the second call keeps that name.
            service.SaftGetSourceDocumentsSalesInvoicesInvoiceV4(EvneZo.POS.SaftV4.InvoiceType.FT, March1, March31);
            db.Run("UPDATE BillingDocumentType SET Name = 'Antiga' WHERE Id = 2;");
            service.SaftGetSourceDocumentsSalesInvoicesInvoiceV4(EvneZo.POS.SaftV4.InvoiceType.FT, March1, March31);

            using (var connection = new SQLiteConnection("Data Source=" + db.DbPath))
            {
                connection.Open();
                Assert.Equal(14L, new SQLiteCommand("SELECT COUNT(*) FROM BillingDocumentType", connection).ExecuteScalar());
                Assert.Equal("Fatura", new SQLiteCommand("SELECT Name FROM BillingDocumentType WHERE Id = 1", connection).ExecuteScalar());
                Assert.Equal("Antiga", new SQLiteCommand("SELECT Name FROM BillingDocumentType WHERE Id = 2", connection).ExecuteScalar());
            }
        }

        [Fact]
        public void RoundAccountingRoundsMidpointsAwayFromZero()
        {
            var round = new RoundAccounting();

            // Midpoints round away from zero for both signs: 2.345 becomes 2.35 and -2.345 becomes
            // -2.35, where banker's rounding would give 2.34.
            Assert.Equal(2.35m, round.Invoke(new object[] { 2.345m, 2 }));
            Assert.Equal(-2.35m, round.Invoke(new object[] { -2.345m, 2 }));
            // Input that is not a number gives 0.
            Assert.Equal(0, round.Invoke(new object[] { "x", 2 }));
        }

        [Fact]
        public void CryptoStringDecryptsOrGivesBackWhatItCannot()
        {
            Assert.Equal("Ana", CryptoString.Decrypt(PosDatabase.Encrypt("Ana"), PosDatabase.DeviceKey));
            // A Base64 string that is not a valid ciphertext comes back unchanged, and an empty
            // string gives null.
            Assert.Equal("QUJD", CryptoString.Decrypt("QUJD", PosDatabase.DeviceKey));
            Assert.Null(CryptoString.Decrypt("", PosDatabase.DeviceKey));
        }

        [Fact]
        public void ReaderExtensionsGiveTheirDefaultsForNull()
        {
            using (var connection = new SQLiteConnection("Data Source=:memory:"))
            {
                connection.Open();
                using (SQLiteDataReader reader = new SQLiteCommand("SELECT NULL", connection).ExecuteReader())
                {
                    reader.Read();
                    Assert.Equal("d", reader.GetStringOrDefault(0, "d"));
                    Assert.Equal(5, reader.GetIntOrDefault(0, 5));
                    Assert.Null(reader.GetIntOrNull(0));
                    Assert.Null(reader.GetDateTimeOrNull(0));
                    // For a NULL column, GetEnum gives the enum's zero value (Sunday for
                    // DayOfWeek); the other helpers give the supplied default or null.
                    Assert.Equal(DayOfWeek.Sunday, reader.GetEnum<DayOfWeek>(0));
                    Assert.Equal(1.5m, reader.GetDecimalOrDefault(0, 1.5m));
                    Assert.Null(reader.GetDecimalOrNull(0));
                    Assert.True(reader.GetBooleanOrDefault(0, true));
                    Assert.Null(reader.GetBooleanOrNull(0));
                }
            }
        }
    }
}
