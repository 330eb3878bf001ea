/*
 * Contract for an upgrader between a source and a target DbSchema, raising DbUpgradeProgress
 * events and offering Cancel.
 */
namespace UpgradeEngine {
    public interface IDbUpgrader {
        event DbUpgradeProgressEventHandler DbUpgradeProgress;
        DbSchema FromSchema { get; }
        DbSchema ToSchema { get; }
        string Name { get; } 
        void Upgrade(string dbPath, string dbUpdate);
        void RunUpdateScripts(string dbPath, string dbUpdate);
        void Cancel();
    }
}
