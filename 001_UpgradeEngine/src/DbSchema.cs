/*
 * Parses SQLite schema SQL into tables, columns, constraints and indexes, and compares schemas by
 * normalized keys. Load reads the CREATE statements that SQLite stores for a database file and
 * hands them to Parse. Parse tokenizes the text with SqlText, cuts it at ';' tokens and builds one
 * DbTable or DbIndex per statement. Each model type has a Key, which is upper-cased and normalized
 * and is used both for schema equality and by the upgrader to see which tables and indexes
 * changed. Each also has a ToString that writes CREATE SQL back. Names are matched ignoring case
 * throughout.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;

namespace UpgradeEngine {
    /// <summary>
    /// The tables and indexes of a database. Two schemas are equal when they mean the same to
    /// SQLite, however their SQL is written.
    /// </summary>
    public class DbSchema {
        /// <summary>
        /// Kept in statement order, and ToString writes them in that order; equality sorts their
        /// Keys, so order does not matter there.
        /// </summary>
        internal readonly List<DbTable> Tables = new List<DbTable>();
        internal readonly List<DbIndex> Indexes = new List<DbIndex>();

        internal static string ConnectionString(string dbPath) {
            // Only the data source is set, so every other connection setting keeps the provider's
            // default.
            return new SQLiteConnectionStringBuilder { DataSource = dbPath }.ConnectionString;
        }

        /// <summary>
        /// Reads the schema of the database at dbPath; a missing file has an empty schema.
        /// </summary>
        public static DbSchema Load(string dbPath) {
            // Checked first so that no connection is opened for a path that does not exist.
            if (!File.Exists(dbPath)) {
                return new DbSchema();
            }
            var sql = new StringBuilder();
            using (var connection = new SQLiteConnection(ConnectionString(dbPath))) {
                connection.Open();
                // SQLite's own tables and the indexes it makes for UNIQUE and PRIMARY KEY are left out.
                using (var command = new SQLiteCommand("SELECT sql FROM sqlite_master WHERE substr(name, 1, 7) <> @prefix AND sql IS NOT NULL;", connection)) {
                    // The first seven characters are compared, the length of "sqlite_", so names
                    // such as sqlite_sequence are skipped.
                    command.Parameters.AddWithValue("@prefix", "sqlite_");
                    using (SQLiteDataReader reader = command.ExecuteReader()) {
                        while (reader.Read()) {
                            // The stored statements carry no terminator, so ';' is added for Parse
                            // to split on.
                            sql.Append(reader.GetString(0)).Append(";\n");
                        }
                    }
                }
            }
            return Parse(sql.ToString());
        }

        /// <summary>
        /// Reads CREATE TABLE and CREATE [UNIQUE] INDEX statements separated by ';'.
        /// </summary>
        public static DbSchema Parse(string sql) {
            var schema = new DbSchema();
            // Null is read as empty text and gives an empty schema.
            sql = sql ?? string.Empty;
            List<SqlToken> tokens = SqlText.Tokenize(sql);
            int start = 0;
            // Runs one step past the last token so the final statement is parsed even without a
            // closing ';'. The i > start check skips empty statements, as from ";;" or a trailing
            // ';'.
            for (int i = 0; i <= tokens.Count; i++) {
                if (i < tokens.Count && tokens[i].Text != ";") continue;
                // The source text is passed along so that items can be cut out as written, by
                // token offsets.
                if (i > start) schema.ParseStatement(sql, tokens.GetRange(start, i - start));
                start = i + 1;
            }
            return schema;
        }

        internal DbTable Table(string name) {
            return Tables.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        internal DbIndex Index(string name) {
            return Indexes.FirstOrDefault(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Accepts CREATE [UNIQUE] TABLE|INDEX [IF NOT EXISTS] name followed by a parenthesized
        /// list. Anything else, such as CREATE TEMP TABLE, CREATE VIEW, CREATE TABLE ... AS SELECT
        /// or a table ending in WITHOUT ROWID, throws SchemaIsNotSupported with the statement text.
        /// </summary>
        void ParseStatement(string sql, List<SqlToken> t) {
            // Cuts the source text from the start of token from to the end of token to, keeping
            // the spacing and case as written; a reversed range gives empty text, as for a column
            // with no type.
            string Raw(int from, int to) => from > to ? string.Empty : sql.Substring(t[from].Start, t[to].End - t[from].Start);
            bool Is(int at, string word) => at < t.Count && t[at].Kind == SqlTokenKind.Word && string.Equals(t[at].Text, word, StringComparison.OrdinalIgnoreCase);
            DbUpgradeException NotSupported() => DbUpgradeException.SchemaIsNotSupported(Raw(0, t.Count - 1));

            // p walks the header: for CREATE UNIQUE INDEX IF NOT EXISTS ix ON t (a), p is 2 at
            // INDEX, 6 at ix, then 7 at ON.
            int p = 1;
            bool unique = Is(p, "UNIQUE");
            if (unique) p++;
            bool isTable = !unique && Is(p, "TABLE");
            if (!Is(0, "CREATE") || !(isTable || Is(p, "INDEX"))) throw NotSupported();
            p++;
            if (Is(p, "IF") && Is(p + 1, "NOT") && Is(p + 2, "EXISTS")) p += 3;
            // A statement that ends right after its header has no name to read.
            if (p >= t.Count) throw NotSupported();
            string name = SqlText.Unquote(t[p++]);

            if (isTable) {
                var table = new DbTable { Name = name };
                // Items gives the token range of each top-level entry, so the commas inside
                // CHECK(...) or DECIMAL(10,2) don't split.
                List<(int From, int To)> items = Items(t, p) ?? throw NotSupported();
                foreach ((int from, int to) in items) {
                    // An entry starting with one of these keywords is kept whole as a table
                    // constraint; any other entry is a column whose first token is its name.
                    if (Is(from, "CONSTRAINT") || Is(from, "PRIMARY") || Is(from, "UNIQUE") || Is(from, "CHECK") || Is(from, "FOREIGN")) {
                        table.Constraints.Add(Raw(from, to));
                    }
                    else {
                        // The definition is everything after the name, as written: "id INTEGER
                        // PRIMARY KEY" gives name id and definition "INTEGER PRIMARY KEY".
                        table.Columns.Add(new DbColumn { Name = SqlText.Unquote(t[from]), Definition = Raw(from + 1, to) });
                    }
                }
                // The PRIMARY KEY section may stand before columns added later by ALTER TABLE, so
                // it is checked once every column is known.
                foreach ((int from, int to) in items) {
                    // Finds PRIMARY KEY ( in each entry and checks each name that follows '(' or
                    // ',' before the closing ')': PRIMARY KEY (a, b) checks a and b, and throws if
                    // either is not a column.
                    for (int k = from; k + 2 <= to; k++) {
                        if (!Is(k, "PRIMARY") || !Is(k + 1, "KEY") || t[k + 2].Text != "(") continue;
                        for (int c = k + 3; c <= to && t[c].Text != ")"; c++) {
                            if ((t[c - 1].Text == "(" || t[c - 1].Text == ",") && table.Column(SqlText.Unquote(t[c])) == null) {
                                throw DbUpgradeException.InvalidPrimaryKeySection(name);
                            }
                        }
                    }
                }
                Tables.Add(table);
            }
            else {
                // The index header needs ON and a table name; the column list starts at p + 2.
                if (!Is(p, "ON") || p + 1 >= t.Count) throw NotSupported();
                var index = new DbIndex { Name = name, Table = SqlText.Unquote(t[p + 1]), Unique = unique };
                foreach ((int from, int to) in Items(t, p + 2) ?? throw NotSupported()) {
                    // A trailing ASC or DESC becomes the sort order and is cut from the column
                    // text: "lower(name) DESC" gives column "lower(name)", Descending.
                    DbSortOrder order = Is(to, "ASC") ? DbSortOrder.Ascending : Is(to, "DESC") ? DbSortOrder.Descending : DbSortOrder.None;
                    int last = order == DbSortOrder.None ? to : to - 1;
                    // An entry that is only ASC or DESC leaves nothing to name a column.
                    if (last < from) throw NotSupported();
                    index.Columns.Add(new DbIndexColumn { Column = Raw(from, last), SortOrder = order });
                }
                Indexes.Add(index);
            }
        }

        /// <summary>
        /// The comma-separated items between the '(' at open and the statement's last token, which
        /// must be its ')'; null when the statement is not of that form.
        /// </summary>
        static List<(int From, int To)> Items(List<SqlToken> t, int open) {
            // The list must close the statement, so any trailing clause, such as an index's WHERE,
            // makes this null.
            if (open >= t.Count - 1 || t[open].Text != "(" || t[t.Count - 1].Text != ")") return null;
            var items = new List<(int From, int To)>();
            // depth counts the open parentheses inside the list, so only top-level commas split; a
            // ')' that closes the list early gives null.
            int depth = 0;
            int from = open + 1;
            for (int i = open + 1; i < t.Count - 1; i++) {
                // Only Symbol tokens count, so parentheses and commas inside quoted names or
                // string literals are ignored.
                if (t[i].Kind != SqlTokenKind.Symbol) continue;
                if (t[i].Text == "(") depth++;
                else if (t[i].Text == ")" && --depth < 0) return null;
                else if (t[i].Text == "," && depth == 0) {
                    items.Add((from, i - 1));
                    from = i + 1;
                }
            }
            // The last item runs to the token before the final ')'. For (a, b) the items are the
            // single tokens a and b, while () or (a,,b) produce an empty item and give null.
            items.Add((from, t.Count - 2));
            return depth != 0 || items.Any(x => x.From > x.To) ? null : items;
        }

        IEnumerable<string> Keys() {
            // Sorted by ordinal comparison, so the order in which tables and indexes were written
            // affects neither equality nor the hash.
            return Tables.Select(t => t.Key).Concat(Indexes.Select(i => i.Key)).OrderBy(k => k, StringComparer.Ordinal);
        }

        public override bool Equals(object obj) {
            return obj is DbSchema other && Keys().SequenceEqual(other.Keys());
        }

        public override int GetHashCode() {
            // Built from the same sorted Keys as Equals, so equal schemas hash alike.
            return string.Join("\n", Keys()).GetHashCode();
        }

        /// <summary>
        /// SQL that Parse reads back to an equal schema: the tables, then the indexes.
        /// </summary>
        public override string ToString() {
            // Tables come first, so each index's table exists when the SQL runs in order.
            return string.Concat(Tables.Select(t => t + ";\n").Concat(Indexes.Select(i => i + ";\n")));
        }
    }

    internal class DbColumn {
        public string Name;
        public string Definition;

        public string Key {
            // The name is stored unquoted and upper-cased here, and the definition is normalized,
            // so "id integer", "ID INTEGER" and "[id] INTEGER" share a key.
            get { return Name.ToUpperInvariant() + " " + SqlText.Normalize(Definition); }
        }

        public override string ToString() {
            // Trim drops the trailing space that an empty definition leaves.
            return (SqlText.Quote(Name) + " " + Definition).Trim();
        }
    }

    internal class DbTable {
        public string Name;
        public readonly List<DbColumn> Columns = new List<DbColumn>();
        public readonly List<string> Constraints = new List<string>();

        public string Key {
            get {
                // The "|" line separates columns from constraints, so text moving from one list to
                // the other changes the key; column order counts.
                return "TABLE " + Name.ToUpperInvariant() + "\n" + string.Join("\n", Columns.Select(c => c.Key))
                    + "\n|\n" + string.Join("\n", Constraints.Select(SqlText.Normalize));
            }
        }

        public DbColumn Column(string name) {
            return Columns.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public override string ToString() {
            // Columns are written before constraints.
            return "CREATE TABLE " + SqlText.Quote(Name) + " (" + string.Join(", ", Columns.Select(c => c.ToString()).Concat(Constraints)) + ")";
        }
    }

    internal class DbIndexColumn {
        public string Column;
        public DbSortOrder SortOrder;

        public override string ToString() {
            // None writes no keyword, so an index parsed without ASC or DESC writes back the same
            // way.
            return Column + (SortOrder == DbSortOrder.Ascending ? " ASC" : SortOrder == DbSortOrder.Descending ? " DESC" : "");
        }
    }

    internal class DbIndex {
        public string Name;
        public string Table;
        public bool Unique;
        public readonly List<DbIndexColumn> Columns = new List<DbIndexColumn>();

        public string Key {
            get {
                // Each column carries its sort order, so ASC and no order give different keys.
                return "INDEX " + Name.ToUpperInvariant() + " ON " + Table.ToUpperInvariant() + (Unique ? " UNIQUE" : "")
                    + "\n" + string.Join("\n", Columns.Select(c => SqlText.Normalize(c.Column) + " " + c.SortOrder));
            }
        }

        public override string ToString() {
            return "CREATE " + (Unique ? "UNIQUE " : "") + "INDEX " + SqlText.Quote(Name) + " ON " + SqlText.Quote(Table)
                + " (" + string.Join(", ", Columns) + ")";
        }
    }
}
