/*
 * Decides how a conflict for one file, given by its id, is resolved.
 */
using CoreStructure.RestoreServices.Enums;

namespace HighLevel.Managers.FilesRestoreServices.Helpers
{
    public interface IConflictResolver
    {
        ConflictResolutionEnum ResolveConflict(long fileId);
    }
}
