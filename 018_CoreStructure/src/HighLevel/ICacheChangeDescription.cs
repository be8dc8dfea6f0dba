/*
 * Describes one cache change: the parent path affected and whether its whole subtree is affected.
 */
using CoreStructure.FunctionalSubsystems.CachedFileSystem;

namespace CoreStructure.HighLevel
{
    public interface ICacheChangeDescription
    {
        InternalPath ParentAffected { get; }

        bool WholeSubtreeAffected { get; }
    }
}
