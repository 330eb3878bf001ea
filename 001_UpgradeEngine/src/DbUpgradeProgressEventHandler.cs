/*
 * Handler signature for upgrade progress events, using the usual sender-plus-arguments shape.
 */
namespace UpgradeEngine {
    public delegate void DbUpgradeProgressEventHandler(object sender, DbUpgradeProgressEventArgs e);
}
