/*
 * Enumerates the stages a progress report can describe; None (value 0) is not produced by any
 * DbUpgradeProgressEventArgs factory.
 */
namespace UpgradeEngine {
    public enum DbUpgradeState {
        None,
        ReadingSchema,
        ComputingUpgradePath,
        CreatingCloneDB,
        UpgradingDB,
        Done,
        Failed,
        Cancelled,
        DefragmentingDB,
        DroppingTable,
        DoingSimpleTableUpgrade,
        DoingComplexTableUpgrade,
        CreatingTable,
        ReplacingIndex,
        DroppingIndex,
        CreatingIndex,
        NoUpgradePathFound,
    }
}
