/*
 * Lists sort directions, with None meaning no requested order.
 */
namespace UpgradeEngine {
    public enum DbSortOrder {
        None,
        Ascending,
        Descending,
    }
}
