/*
 * Starts file downloads as background processes through the base task manager. Each request is
 * passed to the download service, and each process is recorded in the state handler as a download;
 * the cancel methods go straight to the base class.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.HighLevelLogic.RestoreFiles;
using CoreStructure.RestoreServices.RestoreState;
using NLog;

namespace HighLevel.Managers.FilesRestoreServices
{
    public class FilesDownloadManager : BaseFilesTaskManager, IFilesDownloadManager
    {
        private readonly IFilesDownloadService _downloadService;

        public FilesDownloadManager(IFilesDownloadService downloadService, IRestoreProcessStateHandler restoreProcessStateHandler, ILogger logger)
            : base(restoreProcessStateHandler, logger)
        {
            _downloadService = downloadService;
        }

        public async Task<Guid> RunDownloadTask(FilesDownloadRequest downloadRequest)
        {
            return await RunFileProcessTask(downloadRequest.FileIds, (guid, token) => _downloadService.DownloadFiles(downloadRequest, guid, token), async (ids, guid) => 
            {
                await restoreProcessStateHandler.AddNewDownloadFileProcess(ids, guid);
            });
        }

        /// <summary>
        /// The file IDs checked for pending processes are the conflicted node followed by the
        /// remaining node IDs. Either part may be null and is then left out, so if both are null
        /// the list is empty.
        /// </summary>
        public async Task<Guid> RunDownloadTask(FilesDownloadConflictResolutionRequest conflictResolutionRequest)
        {
            var fileIds = new List<long>();

            if (conflictResolutionRequest.ConflictedNode != null)
            {
                fileIds.Add(conflictResolutionRequest.ConflictedNode.NodeId);
            }
            if (conflictResolutionRequest.RemainingNodesFileIds != null)
            {
                fileIds.AddRange(conflictResolutionRequest.RemainingNodesFileIds);
            }

            return await RunFileProcessTask(fileIds, (guid, token) => _downloadService.DownloadFiles(conflictResolutionRequest, guid, token), async (ids, guid) => 
            {
                await restoreProcessStateHandler.AddNewDownloadFileProcess(ids, guid);
            });
        }

        /// <summary>
        /// Returns false when the GUID has no registered cancellation source.
        /// </summary>
        public bool CancelDownloadFilesTask(Guid downloadGuid)
        {
            return CancelTask(downloadGuid);
        }

        public void CancelAllDownloadTask()
        {
            CancelAllTasks();
        }
    }
}
