/*
 * Pairs each failure kind from DbUpgradeError with a fixed English message, into which only a
 * table name, an upgrader name or a statement's text is put.
 */
using System;

namespace UpgradeEngine {
    /// <summary>
    /// Raised when an upgrade stops; Error tells why. Only the static factories can build it.
    /// </summary>
    public class DbUpgradeException : Exception {
        private DbUpgradeException(DbUpgradeError error, string message) : base(message) {
            Error = error;
        }
        public DbUpgradeError Error { get; }

        public static DbUpgradeException Cancelled() {
            return new DbUpgradeException(DbUpgradeError.Cancelled, "The upgrade was cancelled.");
        }
        /// <summary>
        /// The upgrader's name goes into the message, so it names the upgrader whose result missed
        /// its target schema.
        /// </summary>
        public static DbUpgradeException UpgraderModuleFailure(string upgraderName) {
            return new DbUpgradeException(DbUpgradeError.UpgraderModuleFailure,
                string.Format("The upgrader {0} did not bring the database to its target schema.", upgraderName));
        }
        /// <summary>
        /// sql is the whole rejected statement as ParseStatement cut it from the source, so the
        /// message shows it as written.
        /// </summary>
        public static DbUpgradeException SchemaIsNotSupported(string sql) {
            return new DbUpgradeException(DbUpgradeError.SchemaIsNotSupported,
                string.Format("Only CREATE TABLE and CREATE INDEX statements are supported: {0}", sql));
        }
        public static DbUpgradeException InvalidPrimaryKeySection(string tableName) {
            return new DbUpgradeException(DbUpgradeError.InvalidPrimaryKeySection,
                string.Format("The PRIMARY KEY section of table {0} names a column that the table lacks.", tableName));
        }
        /// <summary>
        /// BasicDbUpgrader throws this while planning steps, before any connection is opened.
        /// </summary>
        public static DbUpgradeException CantAutoUpgradeATableWhenNotAllNewColumnsHaveDefaultValue(string tableName) {
            return new DbUpgradeException(DbUpgradeError.CantAutoUpgradeATableWhenNotAllNewColumnsHaveDefaultValue,
                string.Format("Table {0} gains a NOT NULL column with no default value, so its rows can't be kept.", tableName));
        }
    }
}
