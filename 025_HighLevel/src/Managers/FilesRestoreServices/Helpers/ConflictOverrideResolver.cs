/*
 * Answers conflicts with the request's default resolution. The one exception is the conflicted
 * node's file id, which gets that node's own resolution.
 */
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.HighLevelLogic.RestoreFiles;
using CoreStructure.RestoreServices.Enums;

namespace HighLevel.Managers.FilesRestoreServices.Helpers
{
    public class ConflictOverrideResolver : IConflictResolver
    {
        private readonly ConflictResolutionEnum _defaultResolution;
        private readonly long? _overrideFileId;
        private readonly ConflictResolutionEnum _overrideResolution;

        public ConflictOverrideResolver(FilesDownloadConflictResolutionRequest request)
        {
            _defaultResolution = request.ConflictResolution;

            // With no conflicted node, or a node with a null FileId, _overrideFileId stays null.
            // Comparing a long with a null long? is always false, so every file then gets the
            // default.
            if (request.ConflictedNode?.FileId is not null)
            {
                _overrideFileId = request.ConflictedNode.FileId;
                _overrideResolution = request.ConflictedNode.ConflictResolution;
            }
        }

        public ConflictResolutionEnum ResolveConflict(long fileId)
        {
            // For example, with an override id of 7, asking for 7 returns the override resolution
            // and asking for 8 returns the default.
            return fileId == _overrideFileId ? _overrideResolution : _defaultResolution;
        }
    }
}
