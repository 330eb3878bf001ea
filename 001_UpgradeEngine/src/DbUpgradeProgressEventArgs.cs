/*
 * Carries one progress report for a database upgrade: a state, an integer progress value and an
 * argument array whose meaning depends on that state. Because the constructor is private,
 * instances come only from the static factories. Each factory fixes the state and packs its one
 * detail (a path, a table, index or upgrader name, or an exception) into the arguments. The
 * end-of-run reports Done, Failed, Cancelled and NoUpgradePathFound all set progress to 100.
 */
using System;

namespace UpgradeEngine {
    public class DbUpgradeProgressEventArgs : EventArgs {
        private DbUpgradeState _state;
        private int _progress;
        private Object[] _args;

        /// <summary>
        /// Private so that every state is paired with its expected arguments. With no extra
        /// argument, params yields an empty array rather than null.
        /// </summary>
        private DbUpgradeProgressEventArgs(DbUpgradeState state, int progress, params Object[] args) {
            _state = state;
            _progress = progress;
            _args = args;
        }
        /// <summary>
        /// Arguments[0] holds the database path.
        /// </summary>
        public static DbUpgradeProgressEventArgs ReadingSchema(int progress, string dbPath) {
            return new DbUpgradeProgressEventArgs(DbUpgradeState.ReadingSchema, progress, dbPath);
        }
        /// <summary>
        /// Passes no detail, so Arguments has length 0.
        /// </summary>
        public static DbUpgradeProgressEventArgs ComputingUpgradePath(int progress) {
            return new DbUpgradeProgressEventArgs(DbUpgradeState.ComputingUpgradePath, progress);
        }
        public static DbUpgradeProgressEventArgs CreatingCloneDB(int progress) {
            return new DbUpgradeProgressEventArgs(DbUpgradeState.CreatingCloneDB, progress);
        }
        /// <summary>
        /// Arguments[0] holds the upgrader's name.
        /// </summary>
        public static DbUpgradeProgressEventArgs UpgradingDB(int progress, string upgraderName) {
            return new DbUpgradeProgressEventArgs(DbUpgradeState.UpgradingDB, progress, upgraderName);
        }
        public static DbUpgradeProgressEventArgs DefragmentingDB(int progress, string dbPath) {
            return new DbUpgradeProgressEventArgs(DbUpgradeState.DefragmentingDB, progress, dbPath);
        }
        public static DbUpgradeProgressEventArgs Done() {
            return new DbUpgradeProgressEventArgs(DbUpgradeState.Done, 100);
        }
        /// <summary>
        /// Arguments[0] holds the exception. A null ex still yields a one-element array containing
        /// null, because Exception is not convertible to Object[].
        /// </summary>
        public static DbUpgradeProgressEventArgs Failed(Exception ex) {
            return new DbUpgradeProgressEventArgs(DbUpgradeState.Failed, 100, ex);
        }
        public static DbUpgradeProgressEventArgs Cancelled() {
            return new DbUpgradeProgressEventArgs(DbUpgradeState.Cancelled, 100);
        }
        /// <summary>
        /// The table-level factories below each store the table name in Arguments[0].
        /// </summary>
        public static DbUpgradeProgressEventArgs DoingSimpleTableUpgrade(int progress, string tableName) {
            return new DbUpgradeProgressEventArgs(DbUpgradeState.DoingSimpleTableUpgrade, progress, tableName);
        }
        public static DbUpgradeProgressEventArgs DoingComplexTableUpgrade(int progress, string tableName) {
            return new DbUpgradeProgressEventArgs(DbUpgradeState.DoingComplexTableUpgrade, progress, tableName);
        }
        public static DbUpgradeProgressEventArgs DroppingTable(int progress, string tableName) {
            return new DbUpgradeProgressEventArgs(DbUpgradeState.DroppingTable, progress, tableName);
        }
        public static DbUpgradeProgressEventArgs CreatingTable(int progress, string tableName) {
            return new DbUpgradeProgressEventArgs(DbUpgradeState.CreatingTable, progress, tableName);
        }
        /// <summary>
        /// The index factories store the index name in Arguments[0].
        /// </summary>
        public static DbUpgradeProgressEventArgs ReplacingIndex(int progress, string indexName) {
            return new DbUpgradeProgressEventArgs(DbUpgradeState.ReplacingIndex, progress, indexName);
        }
        public static DbUpgradeProgressEventArgs DroppingIndex(int progress, string indexName) {
            return new DbUpgradeProgressEventArgs(DbUpgradeState.DroppingIndex, progress, indexName);
        }
        public static DbUpgradeProgressEventArgs CreatingIndex(int progress, string indexName) {
            return new DbUpgradeProgressEventArgs(DbUpgradeState.CreatingIndex, progress, indexName);
        }
        public static DbUpgradeProgressEventArgs NoUpgradePathFound() {
            return new DbUpgradeProgressEventArgs(DbUpgradeState.NoUpgradePathFound, 100);
        }
        public DbUpgradeState State {
            get {
                return _state;
            }
        }
        public int Progress {
            get {
                return _progress;
            }
            // Progress is the only mutable value; State and Arguments are fixed once the object is
            // built.
            set {
                _progress = value;
            }
        }
        /// <summary>
        /// Returns the stored array itself, so callers that change its elements change this report.
        /// </summary>
        public Object[] Arguments {
            get {
                return _args;
            }
        }
    }
}
