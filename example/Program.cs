/*
 * Main picks a routine by the first argument and runs it. Bad arguments show up in the routines as
 * IndexOutOfRangeException or FormatException, which Main turns into the usage text and exit code
 * 2; any other exception goes on to the caller. The saft routine maps an empty result to 0 and
 * anything else to 1, so the three exit codes keep misuse, failure and success apart.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using EvneZo.Erp.Models.Reporting;
using EvneZo.Erp.Models.Reporting.Reports.Billing;
using EvneZo.POS.SAFT;
using EvneZo.POS.SAFT.Services;
using UpgradeEngine;

namespace EvneZo.Example
{
    /// <summary>
    /// Does the host program's part for the three libraries: upgrades the POS database, writes the
    /// SAF-T audit file from it, and binds a billing document to the billing report.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Printed to standard error for a missing or unknown verb and whenever the arguments
        /// cannot be parsed.
        /// </summary>
        const string Usage = "usage: upgrade [updates.sql]"
            + " | saft <taxID> <start yyyy-MM-dd> <end yyyy-MM-dd> <folder> <deviceId>=<key>... [--validate] [--comment text]"
            + " | report <typeId> <customerTaxID> [documentCopy]";

        public static int Main(string[] args)
        {
            // Registered before any verb runs, so code they call can get code-page encodings
            // through Encoding.GetEncoding.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            try
            {
                // An empty args array gives null here, which matches no case and falls through to
                // the usage text.
                switch (args.FirstOrDefault())
                {
                    case "upgrade":
                        return Upgrade(args);
                    case "saft":
                        return Saft(args);
                    case "report":
                        return Report(args);
                }
            }
            catch (Exception ex) when (ex is IndexOutOfRangeException || ex is FormatException)
            {
            }
            // Reached by falling out of the switch or through the filtered catch.
            Console.Error.WriteLine(Usage);
            return 2;
        }

        static int Upgrade(string[] args)
        {
            // The folder that DatabaseService reads the database from, made when missing.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create), "EvneZo ERP", "SQLite");
            Directory.CreateDirectory(folder);
            var manager = new UpgradeMgr();
            manager.DbUpgradeProgress += (sender, e) => Console.WriteLine("{0} {1} {2}", e.State, e.Progress, string.Join(", ", e.Arguments));
            // The schema comes from beside the executable, not from the current directory.
            string schema = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PosDatabase.sql"));
            // The optional SQL path is made absolute first, so a relative one resolves against the
            // current directory; when absent, null is passed.
            manager.UpgradeDB(Path.Combine(folder, "evnezo.db"), args.Length > 1 ? Path.GetFullPath(args[1]) : null, DbSchema.Parse(schema));
            return 0;
        }

        static int Saft(string[] args)
        {
            // ParseExact throws FormatException for any other shape than year-month-day, and a
            // missing argument throws IndexOutOfRangeException; both end in the usage text.
            DateTime start = DateTime.ParseExact(args[2], "yyyy-MM-dd", CultureInfo.InvariantCulture);
            DateTime end = DateTime.ParseExact(args[3], "yyyy-MM-dd", CultureInfo.InvariantCulture);
            string folder = args[4];
            var devices = new Dictionary<int, string>();
            bool validate = false;
            string comment = null;
            for (int i = 5; i < args.Length; i++)
            {
                // --comment takes the next argument as its text; as the last argument it makes
                // args[++i] throw IndexOutOfRangeException.
                if (args[i] == "--validate")
                    validate = true;
                else if (args[i] == "--comment")
                    comment = args[++i];
                else
                {
                    // The limit of 2 keeps later equals signs in the value, so 3=a=b maps device 3
                    // to a=b. Input with no equals sign fails on device[1], a non-numeric id fails
                    // in int.Parse, and a repeated id keeps the last value.
                    string[] device = args[i].Split('=', 2);
                    devices[int.Parse(device[0])] = device[1];
                }
            }
            // At least one device pair is required; raising FormatException sends this case to the
            // usage text too.
            if (devices.Count == 0)
                throw new FormatException();

            // LogService writes under ApplicationData, which .NET gives only where it exists.
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create);
            var log = new LogService();
            log.Init();
            // Generation covers start to end, reading through a DatabaseService built from the
            // parsed devices.
            var saft = new SaftPtFileV1_04_01(start, end, new DatabaseService(log, devices), log);
            // args[1], the taxID, is passed last.
            string result = saft.GenerateSaftPtFile(validate, comment, folder, args[1]);
            Console.WriteLine(result);
            Console.WriteLine(saft.ValidationsErrors);
            // ValidationsErrors is printed whatever the result.
            return result.Length == 0 ? 0 : 1;
        }

        static int Report(string[] args)
        {
            // A single header with only TypeId and CustomerTaxID set; a non-numeric type id raises
            // FormatException.
            var documents = new[] { new ReportBillingDocumentHeader { TypeId = int.Parse(args[1]), CustomerTaxID = args[2] } };
            var report = new EvneZoBillingReport();
            // An omitted documentCopy is passed as an empty string.
            report.BoundDataSource(documents, args.Length > 3 ? args[3] : "");
            Console.WriteLine("DocumentCopy: {0}", report.Parameters["DocumentCopy"].Value);
            Console.WriteLine("ShowQtSum: {0}", report.Parameters["ShowQtSum"].Value);
            // Single requires the data source, read back as headers, to hold exactly one document.
            Console.WriteLine("CustomerTaxID: {0}", ((IEnumerable<ReportBillingDocumentHeader>)report.DataSource).Single().CustomerTaxID);
            return 0;
        }
    }
}
