/*
 * Tokenizes SQLite SQL into words, quoted names, string literals and one-character symbols, each
 * with its offsets in the text, and offers quoting and normalizing helpers built on that. DbSchema
 * parses statements from these tokens and cuts text by Start and End. Words and Normalize give
 * case- and quote-insensitive forms used to compare column definitions and constraints.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UpgradeEngine {
    internal enum SqlTokenKind {
        Word,
        QuotedName,
        String,
        Symbol,
    }

    internal struct SqlToken {
        public SqlTokenKind Kind;
        public string Text;
        /// <summary>
        /// Start is the offset of the first character and End is one past the last, so
        /// sql.Substring(Start, End - Start) equals Text.
        /// </summary>
        public int Start;
        public int End;
    }

    /// <summary>
    /// Splits SQL text into tokens, leaving out whitespace and comments.
    /// </summary>
    internal static class SqlText {
        public static List<SqlToken> Tokenize(string sql) {
            var tokens = new List<SqlToken>();
            int i = 0;
            while (i < sql.Length) {
                char c = sql[i];
                int start = i;
                SqlTokenKind kind;
                if (char.IsWhiteSpace(c)) {
                    i++;
                    continue;
                }
                // A -- comment runs up to the newline, which is then skipped as whitespace.
                if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-') {
                    while (i < sql.Length && sql[i] != '\n') i++;
                    continue;
                }
                if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*') {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? sql.Length : end + 2;
                    continue;
                }
                if (c == '\'' || c == '"' || c == '`' || c == '[') {
                    // A doubled closing quote stands for the quote itself.
                    char close = c == '[' ? ']' : c;
                    for (i++; i < sql.Length; i++) {
                        if (sql[i] != close) continue;
                        // Brackets have no doubling, so the first ']' ends the name; an unclosed
                        // quote runs to the end of the text.
                        if (close != ']' && i + 1 < sql.Length && sql[i + 1] == close) { i++; continue; }
                        i++;
                        break;
                    }
                    kind = c == '\'' ? SqlTokenKind.String : SqlTokenKind.QuotedName;
                }
                else if (IsWordChar(c)) {
                    while (i < sql.Length && IsWordChar(sql[i])) i++;
                    kind = SqlTokenKind.Word;
                }
                else {
                    // Any other character, such as '(' or ',', is a one-character symbol, so "<="
                    // becomes two tokens.
                    i++;
                    kind = SqlTokenKind.Symbol;
                }
                tokens.Add(new SqlToken { Kind = kind, Text = sql.Substring(start, i - start), Start = start, End = i });
            }
            return tokens;
        }

        static bool IsWordChar(char c) {
            return char.IsLetterOrDigit(c) || c == '_' || c == '$';
        }

        /// <summary>
        /// The name a token stands for, without its quotes.
        /// </summary>
        public static string Unquote(SqlToken token) {
            if (token.Kind != SqlTokenKind.QuotedName || token.Text.Length < 2) return token.Text;
            string close = token.Text.Substring(token.Text.Length - 1);
            // Doubled closing quotes inside become one: "a""b" gives a"b.
            return token.Text.Substring(1, token.Text.Length - 2).Replace(close + close, close);
        }

        public static string Quote(string name) {
            // Always uses double quotes and doubles any inner one, so a"b becomes "a""b", which
            // Unquote turns back into a"b.
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// The tokens of a piece of SQL as SQLite reads them: names unquoted, and names and keywords
        /// in upper case; string literals stay as written.
        /// </summary>
        public static string[] Words(string sql) {
            return Tokenize(sql).Select(t => t.Kind == SqlTokenKind.String ? t.Text : Unquote(t).ToUpperInvariant()).ToArray();
        }

        public static string Normalize(string sql) {
            // "varchar(10)  not null" and "VARCHAR ( 10 ) NOT NULL" both give "VARCHAR ( 10 ) NOT
            // NULL".
            return string.Join(" ", Words(sql));
        }
    }
}
