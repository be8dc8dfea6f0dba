/*
 * Optimization levels passed to file system handle reads and refreshes.
 */
namespace CoreStructure.FunctionalSubsystems.CachedFileSystem
{
    public enum RefreshOptimization
    {
        None,
        CachedMemory,
        LongCachedMemory,
        DatabaseOnly
    }
}
