/*
 * Restores one or more root items by walking each item's file tree in folder-depth order under a
 * target path. It creates folders itself and hands each file to a processor supplied by the
 * caller. Before the walk it sums all file sizes to start the progress handler, then reports
 * per-root size, per-file steps and the outcome of each root through that same handler. A failure
 * in one file or one root is logged and counted as an error while the walk goes on; a cancel stops
 * every remaining root and is rethrown. The progress handler is disposed when the walk ends,
 * whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Communication.PublicApi;
using CoreStructure.FileDownloader;
using CoreStructure.HighLevelLogic.RestoreFiles;
using CoreStructure.RestoreServices.RestoreState.Enums;
using Helpers.Paths;
using NLog;

namespace HighLevel.Managers.FilesRestoreServices
{
    public abstract class BaseFilesProcessingService
    {
        protected readonly IFileDownloader fileDownloader;
        protected readonly PublicApiClient publicApiClient;
        protected readonly ILogger logger;
        protected readonly IFilesRestoreProgressHandler progressHandler;

        protected BaseFilesProcessingService(IFileDownloader fileDownloader, PublicApiClient publicApiClient, ILogger logger, IFilesRestoreProgressHandler progressHandler)
        {
            this.fileDownloader = fileDownloader;
            this.publicApiClient = publicApiClient;
            this.logger = logger;
            this.progressHandler = progressHandler;
        }

        /// <summary>
        /// Adds up the size of every root tree, so an empty dictionary gives 0. Folder nodes count
        /// with whatever Size they carry.
        /// </summary>
        protected async Task<long> CalcTotalSize(Dictionary<long, FilesTree> filesTrees)
        {
            long totalBytes = 0;

            foreach (var rootDirectory in filesTrees)
            {
                totalBytes += await CalcRootItemSize(rootDirectory.Value);
            }

            return totalBytes;
        }

        /// <summary>
        /// Sums the Size of every node in the tree, folders included; the sum is computed
        /// synchronously and returned as a completed task.
        /// </summary>
        protected async Task<long> CalcRootItemSize(FilesTree filesTree)
        {
            return filesTree.Files.Sum(fileNode => fileNode.Size);
        }

        /// <summary>
        /// Registers the file as a download action, then forwards the downloader's progress events
        /// to the handler only while this download runs. SuccessfulCompletedStep is reached only
        /// when GetFileAsync returns; a failure or cancel propagates to the caller with no
        /// completion step reported here.
        /// </summary>
        protected async Task DownloadFileWithProgress(FileNode file, CancellationToken cancellationToken, string fullPath)
        {
            progressHandler.AddNewAction(ActionTypeEnum.FileDownload, file.Size, file.Name);
            progressHandler.NewStep(ActionTypeEnum.FileDownload);
            fileDownloader.ProgressComplete +=
                progressHandler.DownloadFileProgressChanged;
            try
            {
                await fileDownloader.GetFileAsync(file.FileId, cancellationToken, fullPath, file.Encrypted);
                progressHandler.SuccessfulCompletedStep(ActionTypeEnum.FileDownload);
            }
            finally
            {
                // Unsubscribing in finally keeps exactly one subscription per download; without it
                // each call would add another delegate, and later events would reach the handler
                // several times.
                fileDownloader.ProgressComplete -=
                    progressHandler.DownloadFileProgressChanged;
            }
        }

        protected void EnsureDirectoryExists(string fullPath)
        {
            // Forward slashes from tree paths become backslashes before the long-path prefix is
            // applied, e.g. C:\out/docs/a becomes C:\out\docs\a.
            fullPath = fullPath.Replace('/', '\\');
            var fullPathWithLongPrefix = PathPrefixer.AddLongPathPrefixIfNeeded(fullPath);
            if (!Directory.Exists(fullPathWithLongPrefix))
            {
                Directory.CreateDirectory(fullPathWithLongPrefix);
            }
        }

        /// <summary>
        /// Accepts a tree path only if it stays under the target. Null or empty maps to the target
        /// itself, a rooted path is refused, and so is any path with a segment that is .. after
        /// trimming, splitting on either slash. Example: docs/a.txt passes, docs/../../x fails on
        /// its .. segment, and C:\x fails as rooted.
        /// </summary>
        private static bool IsContainedRelativePath(string relativePath)
        {
            if (string.IsNullOrEmpty(relativePath))
                return true;
            if (Path.IsPathRooted(relativePath))
                return false;
            return !relativePath.Split('/', '\\').Any(segment => segment.Trim() == "..");
        }

        protected async Task ProcessFilesTree(Dictionary<long, FilesTree> filesTrees, string targetPath, Guid processGuid, CancellationToken cancellationToken, Func<FileNode, string, int, int, CancellationToken, Task<bool>> fileProcessor)
        {
            var totalBytes = await CalcTotalSize(filesTrees);

            // Progress starts with the total of all roots before any root is walked; ItemMax is
            // the number of roots, and ActualActionIndex counts file actions from 0.
            progressHandler.RestoreGuid = processGuid;
            progressHandler.ItemMax = filesTrees.Count;
            progressHandler.StartRestoringProcess(totalBytes);
            progressHandler.ActualActionIndex = 0;
            try
            {
                var currentRootIndex = 0;
                foreach (var rootDirectory in filesTrees)
                {
                    progressHandler.ItemId = rootDirectory.Key;
                    var rootItemSize = await CalcRootItemSize(rootDirectory.Value);
                    // The root's display name comes from the node whose FileId equals the root
                    // key; if the tree has no such node, the name is null.
                    progressHandler.SetItemSizeAndName(rootItemSize, rootDirectory.Value.Files.FirstOrDefault(x => x.FileId == rootDirectory.Key)?.Name);

                    try
                    {
                        // Sorting by the number of slash-separated segments puts parents before
                        // their contents, e.g. docs (1) before docs/a.txt (2), so folders exist
                        // before files are written into them; OrderBy keeps the tree's order among
                        // paths of equal depth.
                        var orderedFiles = rootDirectory.Value.Files.OrderBy(x => x.Path.Split('/').Length).ToList();
                        for (var i = 0; i < orderedFiles.Count; i++)
                        {
                            var file = orderedFiles[i];
                            cancellationToken.ThrowIfCancellationRequested();

                            if (!IsContainedRelativePath(file.Path))
                            {
                                logger.Error("Skipping file {fileId} with path outside of target folder: {filePath}", file.FileId, file.Path);
                                // A skipped file still counts as a failed download step and
                                // advances the action index, keeping the index in step with the
                                // files; a skipped folder counts as nothing.
                                if (!file.Folder)
                                {
                                    progressHandler.ErrorCompletedStep(ActionTypeEnum.FileDownload);
                                    progressHandler.ActualActionIndex++;
                                }
                                continue;
                            }

                            var fullPath = Path.Combine(targetPath, file.Path);

                            if (file.Folder)
                            {
                                EnsureDirectoryExists(fullPath);
                            }
                            else
                            {
                                try
                                {
                                    // The processor gets the file, its combined target path, the
                                    // file's index in the depth-ordered list (folders included)
                                    // and the root's index.
                                    var continueProcessing = await fileProcessor(file, fullPath, i, currentRootIndex, cancellationToken);
                                    // A false result ends the whole process at once: no later file
                                    // or root is visited and the current root gets no completion
                                    // report, though the handler is still disposed.
                                    if (!continueProcessing)
                                        return;
                                }
                                catch (Exception ex)
                                {
                                    // Any exception from one file, a cancel included, is recorded
                                    // as that file's error, so the loop goes on with the next
                                    // file; the index still advances in finally.
                                    progressHandler.ErrorCompletedStep(ActionTypeEnum.FileDownload);
                                    logger.Error(ex, "Error processing file {fileId}: {fileName}", file.FileId, file.Name);
                                }
                                finally
                                {
                                    progressHandler.ActualActionIndex++;
                                }
                            }
                        }

                        // A cancel during the root's last file ends above as that file's error; it
                        // is reported here as a cancel, not as a completed root.
                        cancellationToken.ThrowIfCancellationRequested();
                        progressHandler.SuccessfulCompletedRootItem();
                    }
                    catch (OperationCanceledException)
                    {
                        // A cancel reports which root was interrupted and is rethrown, so no later
                        // root is started.
                        progressHandler.CancelledRestoringProcess(rootDirectory.Key);
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Any other root-level failure is logged and marked as that root's error,
                        // and the loop moves on to the next root.
                        progressHandler.ErrorCompletedRootItem();
                        logger.Error(ex, "Error processing root directory {rootId}", rootDirectory.Key);
                    }

                    currentRootIndex++;
                }
            }
            finally
            {
                progressHandler.Dispose();
            }
        }
    }
}
