/*
 * Enumerates upgrade error codes; None is the first member, so it is the default value 0.
 */
namespace UpgradeEngine {
    public enum DbUpgradeError {
        None,
        UpgraderObjectSchemasAreInvalid,
        UnrecognizedSchema,
        InternalSoftwareError,
        SchemaIsNotSupported,
        InvalidPrimaryKeySection,
        Cancelled,
        UpgraderModuleFailure,
        NoUpgradePath,
        CantAutoUpgradeATableWhenNotAllNewColumnsHaveDefaultValue,
    }
}
