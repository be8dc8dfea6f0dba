/*
 * A conflict resolver that returns the resolution given at construction for every file and ignores
 * the file id, so no file ever gets a different answer.
 */
using CoreStructure.HighLevelLogic.RestoreFiles;
using CoreStructure.RestoreServices.Enums;

namespace HighLevel.Managers.FilesRestoreServices.Helpers
{
    public class UniformConflictResolver : IConflictResolver
    {
        private readonly ConflictResolutionEnum _conflictResolutionForAll;
        public UniformConflictResolver(ConflictResolutionEnum conflictResolutionForAll)
        {
            _conflictResolutionForAll = conflictResolutionForAll;
        }

        public ConflictResolutionEnum ResolveConflict(long fileId)
        {
            return _conflictResolutionForAll;
        }
    }
}
