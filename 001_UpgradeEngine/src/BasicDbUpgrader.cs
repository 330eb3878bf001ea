/*
 * Upgrades a SQLite database file by comparing two parsed schemas, planning a list of SQL steps
 * and running them in one transaction, with an optional update script at the end. A subclass
 * supplies the two schema texts. PlanSteps compares them and plans steps that drop stale indexes
 * and tables, create new tables, and append columns where SQLite's ADD COLUMN allows it. Otherwise
 * it rebuilds a table by rename, create, copy and drop, and indexes come last. Upgrade reports
 * progress before each step through DbUpgradeProgress and checks the flag that Cancel sets between
 * steps. RunUpdateScripts runs only the script, in its own transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;

namespace UpgradeEngine {
    /// <summary>
    /// Moves a database from the schema of GetFromSchemaSql to that of GetToSchemaSql in one
    /// transaction, keeping the rows of every table that both schemas hold.
    /// </summary>
    public abstract class BasicDbUpgrader : IDbUpgrader {
        /// <summary>
        /// Raised before each planned step with that step's percentage, and once more with Done
        /// after the commit; handlers run on the thread that calls Upgrade.
        /// </summary>
        public event DbUpgradeProgressEventHandler DbUpgradeProgress;

        /// <summary>
        /// Read only between steps, so a step already running finishes first; once set it stays set
        /// for this instance, so a later Upgrade throws Cancelled at its first check.
        /// </summary>
        bool _cancelled = false;

        protected abstract string GetFromSchemaSql();

        protected abstract string GetToSchemaSql();

        /// <summary>
        /// Each read parses the subclass SQL again and returns a new DbSchema; Parse throws
        /// DbUpgradeException for any statement other than CREATE TABLE or CREATE INDEX.
        /// </summary>
        public DbSchema FromSchema {
            get { return DbSchema.Parse(GetFromSchemaSql()); }
        }

        public DbSchema ToSchema {
            get { return DbSchema.Parse(GetToSchemaSql()); }
        }

        public string Name {
            // The runtime type name of the concrete subclass, so each subclass reports its own
            // name.
            get { return GetType().Name; }
        }

        public void Cancel() {
            _cancelled = true;
        }

        /// <summary>
        /// Every step is planned before the connection opens, so a schema that Parse rejects or a
        /// table that can't keep its rows throws before the database is touched. dbUpdate is the
        /// path of a SQL file run after the schema steps in the same transaction; a null or empty
        /// path skips it.
        /// </summary>
        public void Upgrade(string dbPath, string dbUpdate) {
            List<(Func<int, DbUpgradeProgressEventArgs> Report, string[] Sql)> steps = PlanSteps(FromSchema, ToSchema);

            using (var connection = new SQLiteConnection(DbSchema.ConnectionString(dbPath))) {
                connection.Open();
                // A rebuilt table is first renamed away; the legacy rename leaves the references of
                // other tables pointing at the table's own name.
                Execute(connection, null, "PRAGMA legacy_alter_table = ON;");
                // Disposing the transaction without Commit rolls back every step, so any exception,
                // a cancel among them, leaves the database as it was.
                using (SQLiteTransaction transaction = connection.BeginTransaction()) {
                    for (int i = 0; i < steps.Count; i++) {
                        ThrowIfCancelled();
                        // Progress is the share of steps started before this one, by integer
                        // division: with 4 steps the reports carry 0, 25, 50 and 75, and Done
                        // follows the commit.
                        OnProgress(steps[i].Report(i * 100 / steps.Count));
                        foreach (string sql in steps[i].Sql) {
                            Execute(connection, transaction, sql);
                        }
                    }
                    // A cancel made during the last step is caught here, before the update script
                    // and the commit.
                    ThrowIfCancelled();
                    ExecuteScript(connection, transaction, dbUpdate);
                    transaction.Commit();
                }
            }
            // Reached only when every step and the script succeeded and the connection is closed.
            OnProgress(DbUpgradeProgressEventArgs.Done());
        }

        /// <summary>
        /// Runs only the script file, with no schema steps, no legacy rename setting and no
        /// progress or cancel checks; a null or empty path returns before any connection is opened.
        /// </summary>
        public void RunUpdateScripts(string dbPath, string dbUpdate) {
            if (string.IsNullOrEmpty(dbUpdate)) {
                return;
            }
            using (var connection = new SQLiteConnection(DbSchema.ConnectionString(dbPath))) {
                connection.Open();
                using (SQLiteTransaction transaction = connection.BeginTransaction()) {
                    ExecuteScript(connection, transaction, dbUpdate);
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Order matters: indexes and tables missing from the target are dropped first, then each
        /// target table is created, kept, extended or rebuilt, and indexes come last so they see
        /// their tables in final form. Tables are matched by name ignoring case, so a renamed table
        /// counts as a drop plus a create and its rows are not kept.
        /// </summary>
        static List<(Func<int, DbUpgradeProgressEventArgs> Report, string[] Sql)> PlanSteps(DbSchema from, DbSchema to) {
            var steps = new List<(Func<int, DbUpgradeProgressEventArgs> Report, string[] Sql)>();
            // Binds the name now, so each step's Report needs only the percentage that Upgrade
            // computes when the step runs.
            void Step(Func<int, string, DbUpgradeProgressEventArgs> report, string name, params string[] sql) {
                steps.Add((progress => report(progress, name), sql));
            }

            foreach (DbIndex index in from.Indexes.Where(i => to.Index(i.Name) == null)) {
                Step(DbUpgradeProgressEventArgs.DroppingIndex, index.Name, "DROP INDEX IF EXISTS " + SqlText.Quote(index.Name));
            }
            foreach (DbTable table in from.Tables.Where(t => to.Table(t.Name) == null)) {
                Step(DbUpgradeProgressEventArgs.DroppingTable, table.Name, "DROP TABLE " + SqlText.Quote(table.Name));
            }

            var rebuilt = new List<string>();
            foreach (DbTable table in to.Tables) {
                DbTable old = from.Table(table.Name);
                string name = SqlText.Quote(table.Name);
                if (old == null) {
                    Step(DbUpgradeProgressEventArgs.CreatingTable, table.Name, table.ToString());
                }
                else if (old.Key == table.Key) {
                    // Equal Keys mean the same columns in the same order and the same constraints
                    // after normalizing, so no SQL runs for this table.
                    continue;
                }
                else if (IsSimpleUpgrade(old, table)) {
                    // Adds only the columns past the old count, in target order: old (a, b) to new
                    // (a, b, c, d) gives two ADD COLUMN statements, for c and d.
                    Step(DbUpgradeProgressEventArgs.DoingSimpleTableUpgrade, table.Name,
                        table.Columns.Skip(old.Columns.Count).Select(c => "ALTER TABLE " + name + " ADD COLUMN " + c).ToArray());
                }
                else {
                    // Copied rows get no value for a new column, so a NOT NULL column with no
                    // DEFAULT would fail the INSERT; this throws while planning, before the
                    // database is opened.
                    if (table.Columns.Any(c => old.Column(c.Name) == null && IsNotNullWithoutDefault(c))) {
                        throw DbUpgradeException.CantAutoUpgradeATableWhenNotAllNewColumnsHaveDefaultValue(table.Name);
                    }
                    // For table Item the old rows move to "Item_before_upgrade" before the new
                    // Item is created from the target SQL.
                    string oldName = SqlText.Quote(table.Name + "_before_upgrade");
                    // Only columns present in both schemas are copied, matched by name ignoring
                    // case; new columns take their defaults. If no column is shared, no INSERT is
                    // made and the old rows are dropped.
                    string shared = string.Join(", ", table.Columns.Where(c => old.Column(c.Name) != null).Select(c => SqlText.Quote(c.Name)));
                    var sql = new List<string> { "ALTER TABLE " + name + " RENAME TO " + oldName, table.ToString() };
                    if (shared.Length > 0) {
                        sql.Add("INSERT INTO " + name + " (" + shared + ") SELECT " + shared + " FROM " + oldName);
                    }
                    sql.Add("DROP TABLE " + oldName);
                    Step(DbUpgradeProgressEventArgs.DoingComplexTableUpgrade, table.Name, sql.ToArray());
                    rebuilt.Add(table.Name);
                }
            }

            // The indexes of a rebuilt table went with its old rows, so they are made again.
            foreach (DbIndex index in to.Indexes) {
                DbIndex old = from.Index(index.Name);
                // A changed index is dropped and made again in one step; IF EXISTS allows for a
                // rebuild of its table having removed it already.
                if (old != null && old.Key != index.Key) {
                    Step(DbUpgradeProgressEventArgs.ReplacingIndex, index.Name, "DROP INDEX IF EXISTS " + SqlText.Quote(index.Name), index.ToString());
                }
                else if (old == null || rebuilt.Contains(index.Table, StringComparer.OrdinalIgnoreCase)) {
                    Step(DbUpgradeProgressEventArgs.CreatingIndex, index.Name, index.ToString());
                }
            }
            return steps;
        }

        /// <summary>
        /// True when the old columns stand unchanged at the front of the new table, the constraints
        /// are the same, and ALTER TABLE ADD COLUMN can add every appended column.
        /// </summary>
        static bool IsSimpleUpgrade(DbTable old, DbTable table) {
            // Column Keys compare the upper-cased name and the normalized definition, so (a INT, b
            // TEXT) to (a int, b text, c INT DEFAULT 0) passes, while a reordered or retyped old
            // column forces a rebuild.
            return table.Columns.Count > old.Columns.Count
                && old.Columns.Select(c => c.Key).SequenceEqual(table.Columns.Take(old.Columns.Count).Select(c => c.Key))
                && old.Constraints.Select(SqlText.Normalize).SequenceEqual(table.Constraints.Select(SqlText.Normalize))
                && table.Columns.Skip(old.Columns.Count).All(CanAddColumn);
        }

        /// <summary>
        /// SQLite adds no PRIMARY KEY or UNIQUE column, none whose default is an expression or the
        /// current time, and no NOT NULL column without a default other than NULL.
        /// </summary>
        static bool CanAddColumn(DbColumn column) {
            // Words are upper-cased, so these checks ignore case. For DEFAULT (1) the word after
            // DEFAULT is "(", and for DEFAULT CURRENT_DATE it starts with CURRENT_, so both fail.
            // A column with no DEFAULT counts as defaulting to NULL.
            string[] words = SqlText.Words(column.Definition);
            int at = Array.IndexOf(words, "DEFAULT");
            string defaultValue = at >= 0 && at + 1 < words.Length ? words[at + 1] : "NULL";
            return !words.Contains("PRIMARY") && !words.Contains("UNIQUE")
                && defaultValue != "(" && !defaultValue.StartsWith("CURRENT_", StringComparison.Ordinal)
                && !(HasNotNull(words) && defaultValue == "NULL");
        }

        /// <summary>
        /// Used for rebuilt tables, where any DEFAULT lets the INSERT leave the column out.
        /// </summary>
        static bool IsNotNullWithoutDefault(DbColumn column) {
            string[] words = SqlText.Words(column.Definition);
            return HasNotNull(words) && !words.Contains("DEFAULT");
        }

        static bool HasNotNull(string[] words) {
            // Pairs each word with the next, so it finds NOT directly followed by NULL anywhere in
            // the definition.
            return words.Zip(words.Skip(1), (a, b) => a == "NOT" && b == "NULL").Any(x => x);
        }

        /// <summary>
        /// The whole file goes to SQLite as one command text, which runs each statement in it.
        /// </summary>
        static void ExecuteScript(SQLiteConnection connection, SQLiteTransaction transaction, string dbUpdate) {
            if (!string.IsNullOrEmpty(dbUpdate)) {
                Execute(connection, transaction, File.ReadAllText(dbUpdate));
            }
        }

        static void Execute(SQLiteConnection connection, SQLiteTransaction transaction, string sql) {
            using (var command = new SQLiteCommand(sql, connection, transaction)) {
                command.ExecuteNonQuery();
            }
        }

        void ThrowIfCancelled() {
            if (_cancelled) {
                throw DbUpgradeException.Cancelled();
            }
        }

        void OnProgress(DbUpgradeProgressEventArgs e) {
            DbUpgradeProgress?.Invoke(this, e);
        }
    }
}
