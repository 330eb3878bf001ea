/*
 * Builds a throwaway SQLite POS database for the SAF-T tests. SaftTests shares it as a class
 * fixture and calls Create from its own constructor, so the database is rebuilt before each test.
 * The constructor points HOME at a random temp folder, so the database and the log both land under
 * it. Service and Saft hand out readers that decrypt with the same device key that Encrypt uses.
 * Dispose releases pooled connections and then deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using EvneZo.POS.SAFT;
using EvneZo.POS.SAFT.Services;
using UpgradeEngine;

namespace EvneZo.Tests.Saft
{
    /// <summary>
    /// A POS database made from the shipped schema with UpgradeMgr, under a temporary HOME (in its Documents folder, which .NET gives as Personal), with one
    /// organization, one customer, two taxes, a product, invoices FT A/1 to A/3 (A/3 cancelled) and
    /// a receipt RC A/1.
    /// </summary>
    public sealed class PosDatabase : IDisposable
    {
        /// <summary>
        /// Sixteen UTF-8 bytes, so Encrypt uses a 128-bit AES key; Service maps device 1, the
        /// DeviceId of every seeded document, to this key.
        /// </summary>
        public const string DeviceKey = "0123456789abcdef";
        public readonly string Home = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        public string DbPath => Path.Combine(Home, "Documents", "EvneZo ERP", "SQLite", "evnezo.db");
        public readonly LogService Log = new LogService();

        public PosDatabase()
        {
            // Makes code-page encodings available on .NET Core, including windows-1252, which the
            // generated audit file declares.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Environment.SetEnvironmentVariable("HOME", Home);
            // With XDG_CONFIG_HOME cleared, ApplicationData resolves to HOME/.config on Unix,
            // which is where the log file is expected.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            // .NET gives the Personal and ApplicationData folders only where they exist.
            Directory.CreateDirectory(Path.Combine(Home, "Documents"));
            Directory.CreateDirectory(Path.Combine(Home, ".config"));
            Log.Init();
        }

        public void Create()
        {
            // Pooled connections from an earlier test may still hold the file open, so they are
            // released before the file is deleted.
            SQLiteConnection.ClearAllPools();
            Directory.CreateDirectory(Path.GetDirectoryName(DbPath));
            File.Delete(DbPath);
            string schema = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PosDatabase.sql"));
            // The file is missing and there is no update script, so UpgradeMgr creates the
            // database straight from the parsed schema.
            new UpgradeMgr().UpgradeDB(DbPath, null, DbSchema.Parse(schema));
            Run(@"
INSERT INTO Organization VALUES (1, 'EvneZo Demo Lda', 'EvneZo Demo', '500000000', 2, 0, 1, 1, 1, 1);
INSERT INTO Contact VALUES (1, 1, 'Geral', 'geral@demo.pt', NULL, NULL, '210000000', 'www.demo.pt');
INSERT INTO Address VALUES (1, 1, 2, 1, '5', '2º', NULL);
INSERT INTO ZipCode VALUES (2, '1000', '100', 'Lisboa', 'Rua Augusta', 'Lisboa', 1, 11, 6);
INSERT INTO Country VALUES (1, 'PT');
INSERT INTO CountryRegion VALUES (1, 'PT');
INSERT INTO District VALUES (11, 1, 'Lisboa');
INSERT INTO County VALUES (6, 11, 'Lisboa');
INSERT INTO User VALUES (1, 'admin');
INSERT INTO Customer VALUES (1, 1, NULL, NULL, NULL);
INSERT INTO Vat VALUES (1, 'NOR', 1, 'Taxa normal');
INSERT INTO VatHistory VALUES (1, 1, NULL, 23);
INSERT INTO Vat VALUES (2, 'NS', 1, 'Nao sujeito');
INSERT INTO VatHistory VALUES (2, 2, 'Artigo 9.º do CIVA', 0);
INSERT INTO StocksCategories VALUES (1, 'P');
INSERT INTO ProductCategories VALUES (1, 1, 1);
INSERT INTO Product VALUES (1, 1, 'Cafe', 1, 1, NULL);
INSERT INTO PaymentMechanism VALUES (1, 'NU');
INSERT INTO BillingNumber VALUES (1, 'A', 0);");
            // FT A/1 and A/2 are valid and A/3 has status 0, the cancelled one. The sales total
            // credit of 30 is 10 plus 20; A/3's 40 is left out.
            Invoice(1, 1, 1, "2023-03-10 10:00:00", 1, 10);
            Invoice(2, 1, 2, "2023-03-11 10:00:00", 1, 20);
            Invoice(3, 1, 3, "2023-03-12 10:00:00", 0, 40);
            // Document 4 has type 12 and becomes receipt RC A/1. The update links its line to
            // document 1, which the audit file then shows as the originating invoice FT A/1.
            Invoice(4, 12, 1, "2023-03-13 10:00:00", 1, 10);
            Run("UPDATE DocumentLine SET AssociatedDocId = 1, AssociatedDocDeviceId = 1 WHERE DocumentId = 4;");
        }

        /// <summary>
        /// A document of one line of quantity 1 at the given price, taxed at 23%, for customer 1.
        /// </summary>
        public void Invoice(int id, int typeId, int number, string date, int status, decimal price)
        {
            // Invariant formatting writes decimals with a point. For price 10 the header gets
            // Total 12.30, AffectedValue 10 and VATValue 2.30. One date fills every date column.
            // The tax ID and name are encrypted afresh on each call, so no two documents share
            // their ciphertext.
            string sql = string.Format(CultureInfo.InvariantCulture, @"
INSERT INTO DocumentHeader (Id, DeviceId, TypeId, BillingNumberId, Number, OrganizationId, Status, DocumentDate, SystemHashDate, SystemModifiedDate,
    ATCUD, HashString, HashVersion, CustomerId, CustomerDeviceId, CustomerTaxID, CustomerName, IssuerUserId, CreatorUserId, IsTaxIncluded,
    DecimalPlaces, Total, AffectedValue, VATValue, PaymentMechanismCustomerId)
VALUES ({0}, 1, {1}, 1, {2}, 1, {3}, '{4}', '{4}', '{4}', 'ATCUD-{0}', '{5}', '1', 1, 1, '{6}', '{7}', 'admin', 'admin', 0, 2, {8}, {9}, {10}, 1);
INSERT INTO DocumentLine (DocumentId, DocumentDeviceId, ProductId, ProductDeviceId, ProductCode, ProductName, Quantity, UnitPrice, Discount, VATPercentage, VatsHistoryId, LineDate)
VALUES ({0}, 1, 1, 1, 'CAFE', 'Cafe', 1, {9}, 0, 23, 1, '{4}');",
                id, typeId, number, status, date, Convert.ToBase64String(new byte[128]), Encrypt("123456789"), Encrypt("Ana Silva"),
                price * 1.23m, price, price * 0.23m);
            Run(sql);
        }

        /// <summary>
        /// AES with the device key, as CryptoString reads it: a fresh IV in front of the ciphertext.
        /// </summary>
        public static string Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(DeviceKey);
                // Aes.Create supplies a random IV and the .NET defaults of CBC with PKCS7 padding;
                // the IV is stored before the ciphertext so that decryption can read it back.
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(Encoding.UTF8.GetBytes(text), 0, Encoding.UTF8.GetByteCount(text));
                byte[] all = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(all, 0);
                cipher.CopyTo(all, aes.IV.Length);
                return Convert.ToBase64String(all);
            }
        }

        public void Run(string sql)
        {
            using (var connection = new SQLiteConnection("Data Source=" + DbPath))
            {
                connection.Open();
                new SQLiteCommand(sql, connection).ExecuteNonQuery();
            }
        }

        public DatabaseService Service()
        {
            return new DatabaseService(Log, new Dictionary<int, string> { { 1, DeviceKey } });
        }

        public SaftPtFileV1_04_01 Saft(DateTime start, DateTime end)
        {
            return new SaftPtFileV1_04_01(start, end, Service(), Log);
        }

        public void Dispose()
        {
            // Clearing the pools first lets the recursive delete remove the database file.
            SQLiteConnection.ClearAllPools();
            Directory.Delete(Home, true);
        }
    }
}
