/*
 * Drives UpgradeMgr against a SQLite file in a new temp folder for each test. It checks that the
 * manager brings a database to a target schema and keeps its rows, then runs an optional update
 * script. It also checks that each step is reported with a state and a progress value, and that
 * the database is left as it was after a cancel, a failure or a failing script. DbSchema is
 * checked for parsing, for loading from a file and for comparing by meaning rather than by text.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using UpgradeEngine;
using Xunit;

namespace EvneZo.Tests.Upgrade
{
    public class UpgradeTests : IDisposable
    {
        /// <summary>
        /// Target adds a nullable column to Customer, plus a table with a two-column key and a
        /// default, and a unique index with a descending column.
        /// </summary>
        const string Start = "CREATE TABLE Customer (Id INTEGER PRIMARY KEY, Name TEXT);";
        const string Target = @"CREATE TABLE Customer (Id INTEGER PRIMARY KEY, Name TEXT, Email TEXT);
CREATE TABLE Invoice (Id INTEGER, DeviceId INTEGER, Total NUMERIC DEFAULT 0, PRIMARY KEY (Id, DeviceId));
CREATE UNIQUE INDEX IX_Invoice ON Invoice (DeviceId, Id DESC);";

        readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly string db;
        readonly UpgradeMgr manager = new UpgradeMgr();
        readonly List<DbUpgradeProgressEventArgs> reports = new List<DbUpgradeProgressEventArgs>();

        public UpgradeTests()
        {
            Directory.CreateDirectory(folder);
            db = Path.Combine(folder, "test.db");
            // Subscribed here, before any handler a test adds, so reports records every event in
            // order.
            manager.DbUpgradeProgress += (sender, e) => reports.Add(e);
        }

        public void Dispose()
        {
            // Releases pooled connections so the folder and its database can be deleted.
            SQLiteConnection.ClearAllPools();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// UpgradeDB takes the update script as a file path, so the SQL is written to a randomly
        /// named file in the folder.
        /// </summary>
        string Script(string sql)
        {
            string path = Path.Combine(folder, Path.GetRandomFileName() + ".sql");
            File.WriteAllText(path, sql);
            return path;
        }

        void Run(string sql)
        {
            using (var connection = new SQLiteConnection("Data Source=" + db))
            {
                connection.Open();
                new SQLiteCommand(sql, connection).ExecuteNonQuery();
            }
        }

        List<string> Rows(string sql)
        {
            var rows = new List<string>();
            using (var connection = new SQLiteConnection("Data Source=" + db))
            {
                connection.Open();
                using (var reader = new SQLiteCommand(sql, connection).ExecuteReader())
                    while (reader.Read())
                        rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i => Convert.ToString(reader.GetValue(i)))));
            }
            return rows;
        }

        IEnumerable<DbUpgradeState> States => reports.Select(r => r.State);

        [Fact]
        public void UpgradeBringsTheDatabaseToTheTargetKeepingItsDataAndReportsEachStep()
        {
            Run(Start + "INSERT INTO Customer VALUES (1, 'Ana');");

            // The script inserts into Invoice, which exists only in Target, so it can only succeed
            // after the schema change.
            manager.UpgradeDB(db, Script("INSERT INTO Invoice VALUES (1, 2, 10);"), DbSchema.Parse(Target));

            // Customer only gains a trailing nullable column, so it takes the simple path. Invoice
            // and its index are created new, and the file is defragmented before Done.
            Assert.Equal(new[] { DbUpgradeState.ReadingSchema, DbUpgradeState.ComputingUpgradePath, DbUpgradeState.CreatingCloneDB,
                DbUpgradeState.UpgradingDB, DbUpgradeState.DoingSimpleTableUpgrade, DbUpgradeState.CreatingTable,
                DbUpgradeState.CreatingIndex, DbUpgradeState.DefragmentingDB, DbUpgradeState.Done }, States);
            Assert.Equal(new[] { 0, 10, 20, 25, 25, 44, 64, 90, 100 }, reports.Select(r => r.Progress));
            // The fourth report, UpgradingDB, carries LatestDbUpgrade as its first argument.
            Assert.Equal("LatestDbUpgrade", reports[3].Arguments[0]);
            Assert.Equal(DbSchema.Parse(Target), DbSchema.Load(db));
            Assert.Equal(new[] { "1|Ana|" }, Rows("SELECT * FROM Customer"));
            Assert.Equal(new[] { "1|2|10" }, Rows("SELECT * FROM Invoice"));
            Assert.False(manager.IsBusy);
        }

        [Fact]
        public void AMissingDatabaseIsCreatedAndAMatchingOneOnlyRunsTheScript()
        {
            // The first call creates the missing file from the schema; its reports are cleared so
            // that only the second call's reports are checked.
            manager.UpgradeDB(db, null, DbSchema.Parse(Start));
            reports.Clear();

            manager.UpgradeDB(db, Script("INSERT INTO Customer VALUES (1, 'Ana');"), DbSchema.Parse(Start));

            // The schema already matches, so only ReadingSchema and Done are reported, yet the
            // script still runs.
            Assert.Equal(new[] { DbUpgradeState.ReadingSchema, DbUpgradeState.Done }, States);
            Assert.Equal(new[] { "1|Ana" }, Rows("SELECT * FROM Customer"));
        }

        [Fact]
        public void CancelStopsTheUpgradeAtItsNextReportAndLeavesTheDatabase()
        {
            Run(Start + "INSERT INTO Customer VALUES (1, 'Ana');");
            // The cancel is requested while Customer is being upgraded, so the index step never
            // comes and the last report is Cancelled.
            manager.DbUpgradeProgress += (sender, e) => { if (e.State == DbUpgradeState.DoingSimpleTableUpgrade) manager.Cancel(); };

            manager.UpgradeDB(db, null, DbSchema.Parse(Target));

            Assert.Equal(DbUpgradeState.Cancelled, States.Last());
            Assert.DoesNotContain(DbUpgradeState.CreatingIndex, States);
            // Nothing of the partial upgrade remains: the file still loads as Start.
            Assert.Equal(DbSchema.Parse(Start), DbSchema.Load(db));
            Assert.False(manager.IsBusy);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AnUpgradeThatCannotBeDoneReportsFailedAndLeavesTheDatabase(bool cancelOnFailed)
        {
            Run(Start + "INSERT INTO Customer VALUES (1, 'Ana');");
            // A cancel made while the failure is reported does not replace the error.
            manager.DbUpgradeProgress += (sender, e) => { if (cancelOnFailed && e.State == DbUpgradeState.Failed) manager.Cancel(); };

            // A new NOT NULL column without a default has no value for the existing row, so the
            // upgrade is refused.
            var ex = Assert.Throws<DbUpgradeException>(() => manager.UpgradeDB(db, null,
                DbSchema.Parse("CREATE TABLE Customer (Id INTEGER PRIMARY KEY, Code TEXT NOT NULL, Name TEXT);")));

            Assert.Equal(DbUpgradeError.CantAutoUpgradeATableWhenNotAllNewColumnsHaveDefaultValue, ex.Error);
            Assert.Equal(DbUpgradeState.Failed, States.Last());
            // The Failed report carries the same exception object that is thrown.
            Assert.Same(ex, reports.Last().Arguments[0]);
            Assert.Equal(DbSchema.Parse(Start), DbSchema.Load(db));
            Assert.False(manager.IsBusy);
        }

        [Fact]
        public void SchemasCompareByMeaningAcrossFormattingAndAfterAlterTable()
        {
            DbSchema written = DbSchema.Parse(Target);
            // Bracketed and quoted names, letter case, spacing, a comment and a missing final
            // semicolon all parse to the same schema.
            DbSchema reformatted = DbSchema.Parse(@"create table [customer]( id integer primary key , ""NAME"" text, email TEXT ) ;
                -- a comment
                CREATE TABLE invoice(ID integer,DeviceId INTEGER,Total numeric default 0,primary key(id,deviceid));
                create unique index ix_invoice on INVOICE(deviceid, id desc)");

            Assert.Equal(written, reformatted);
            Assert.Equal(written.GetHashCode(), reformatted.GetHashCode());
            Assert.Equal(written, DbSchema.Parse(written.ToString()));
            // Sort direction and default values do count in the comparison.
            Assert.NotEqual(written, DbSchema.Parse(Target.Replace("Id DESC", "Id")));
            Assert.NotEqual(written, DbSchema.Parse(Target.Replace("DEFAULT 0", "DEFAULT 1")));

            Run("CREATE TABLE Customer (Id INTEGER PRIMARY KEY, Name TEXT); ALTER TABLE Customer ADD COLUMN Email TEXT;");
            // A table widened with ALTER TABLE loads the same as one created with all its columns.
            Assert.Equal(DbSchema.Parse("CREATE TABLE Customer (Id INTEGER PRIMARY KEY, Name TEXT, Email TEXT)"), DbSchema.Load(db));
        }

        /// <summary>
        /// An appended column with a default takes the simple path. Inserting a column mid-table,
        /// adding a UNIQUE column or making an existing column NOT NULL forces a rebuild.
        /// </summary>
        [Theory]
        [InlineData("CREATE TABLE Customer (Id INTEGER PRIMARY KEY, Name TEXT, Phone TEXT DEFAULT '-');", DbUpgradeState.DoingSimpleTableUpgrade)]
        [InlineData("CREATE TABLE Customer (Id INTEGER PRIMARY KEY, Phone TEXT, Name TEXT);", DbUpgradeState.DoingComplexTableUpgrade)]
        [InlineData("CREATE TABLE Customer (Id INTEGER PRIMARY KEY, Name TEXT, Phone TEXT UNIQUE);", DbUpgradeState.DoingComplexTableUpgrade)]
        [InlineData("CREATE TABLE Customer (Id INTEGER PRIMARY KEY, Name TEXT NOT NULL DEFAULT '');", DbUpgradeState.DoingComplexTableUpgrade)]
        public void TheSimplePathIsTakenOnlyWhenItMayBeAndARebuildKeepsTheRows(string target, DbUpgradeState expected)
        {
            Run(Start + "CREATE INDEX IX_Name ON Customer (Name); INSERT INTO Customer VALUES (1, 'Ana');");
            DbSchema schema = DbSchema.Parse(target + "CREATE INDEX IX_Name ON Customer (Name);");

            manager.UpgradeDB(db, null, schema);

            Assert.Contains(expected, States);
            Assert.Equal(schema, DbSchema.Load(db));
            // Either way the row survives, and the index is kept, since the loaded schema still
            // matches.
            Assert.Equal("Ana", Rows("SELECT Name FROM Customer WHERE Id = 1").Single());
        }

        [Theory]
        [InlineData("CREATE INDEX IX_Name ON Customer (Name, Id);")]
        [InlineData("CREATE INDEX IX_Name ON Customer (Name DESC);")]
        public void AnIndexIsReplacedWhenItsColumnsOrSortOrderChange(string index)
        {
            Run(Start + "CREATE INDEX IX_Name ON Customer (Name);");

            manager.UpgradeDB(db, null, DbSchema.Parse(Start + index));

            // An index whose column list or sort order changed is replaced rather than left alone.
            Assert.Contains(DbUpgradeState.ReplacingIndex, States);
            Assert.Equal(DbSchema.Parse(Start + index), DbSchema.Load(db));
        }

        [Theory]
        [InlineData("CREATE VIEW V AS SELECT 1;", DbUpgradeError.SchemaIsNotSupported)]
        [InlineData("CREATE TRIGGER T AFTER INSERT ON Customer BEGIN SELECT 1; END;", DbUpgradeError.SchemaIsNotSupported)]
        [InlineData("CREATE TABLE Customer (Id INTEGER, Name TEXT, PRIMARY KEY (Id, Code));", DbUpgradeError.InvalidPrimaryKeySection)]
        public void SqlThatCannotBeReadRaisesItsError(string sql, DbUpgradeError error)
        {
            // Views and triggers are refused, and a primary key that names a column the table
            // lacks raises its own error.
            Assert.Equal(error, Assert.Throws<DbUpgradeException>(() => DbSchema.Parse(sql)).Error);
        }

        [Fact]
        public void AFailingUpdateScriptRollsTheUpgradeBack()
        {
            Run(Start);

            // The script's failure surfaces as a SQLiteException, and the schema change made
            // before it is undone.
            Assert.ThrowsAny<SQLiteException>(() => manager.UpgradeDB(db, Script("INSERT INTO Missing VALUES (1);"), DbSchema.Parse(Target)));

            Assert.Equal(DbUpgradeState.Failed, States.Last());
            Assert.Equal(DbSchema.Parse(Start), DbSchema.Load(db));
        }
    }
}
