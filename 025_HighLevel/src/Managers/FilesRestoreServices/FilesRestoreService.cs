/*
 * Restores files by fetching one tree per requested file id from the public API and logging those
 * trees as JSON. The trees are then passed to the inherited ProcessFilesTree, together with the
 * target path, the restore id and a per-file callback. The callback applies the request's single
 * conflict resolution to every file. It downloads the file to its computed path unless the file
 * already exists and the resolution is not Replace.
 */
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.FileDownloader;
using CoreStructure.HighLevelLogic.RestoreFiles;
using CoreStructure.RestoreServices.Enums;
using Communication.PublicApi;
using HighLevel.Managers.FilesRestoreServices.Helpers;
using NLog;
using Newtonsoft.Json;
using System.IO;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace HighLevel.Managers.FilesRestoreServices
{
    public class FilesRestoreService : BaseFilesProcessingService, IFilesRestoreService
    {
        public FilesRestoreService(IFileDownloader fileDownloader, PublicApiClient publicApiClient, ILogger logger, IFilesRestoreProgressHandler progressHandler)
            : base(fileDownloader, publicApiClient, logger, progressHandler)
        {
        }

        public async Task RestoreFiles(FilesRestoreRequest filesRestoreRequest, Guid restoreIdGuid, CancellationToken cancellationToken)
        {
            var filesTrees = await BuildFilesTrees(filesRestoreRequest.FileIds, ids => publicApiClient.GetTreeItems(ids));

            logger.Info("{message} {files to restore}", "Start restore files", JsonConvert.SerializeObject(filesTrees));

            await ProcessFilesTree(filesTrees, filesRestoreRequest.Target.Path, restoreIdGuid, cancellationToken, async (file, fullPath, fileIndex, rootIndex, ct) =>
            {
                // The file index and root index supplied by ProcessFilesTree are not used here.
                return await ProcessRestoreFile(file, fullPath, filesRestoreRequest.ConflictResolution, ct);
            });
        }

        private async Task<bool> ProcessRestoreFile(FileNode file, string fullPath, ConflictResolutionEnum conflictResolution, CancellationToken cancellationToken)
        {
            // Any resolution other than Replace leaves an existing file untouched; the file
            // still counts as processed because true is returned either way.
            if (conflictResolution == ConflictResolutionEnum.Replace || !File.Exists(fullPath))
            {
                await DownloadFileWithProgress(file, cancellationToken, fullPath);
            }

            return true;
        }


        /// <summary>
        /// Awaits getTreeFunc once per id, one at a time and in order, and keys each tree by the id
        /// that was requested. An empty list yields an empty dictionary. A duplicate id makes
        /// Dictionary.Add throw an ArgumentException after the earlier trees have already been
        /// fetched.
        /// </summary>
        private async Task<Dictionary<long, FilesTree>> BuildFilesTrees(List<long> fileIds, Func<List<long>, Task<FilesTree>> getTreeFunc)
        {
            var filesTrees = new Dictionary<long, FilesTree>();
            foreach (var fileId in fileIds)
            {
                filesTrees.Add(fileId, await getTreeFunc(new List<long> { fileId }));
            }
            return filesTrees;
        }
    }
}
