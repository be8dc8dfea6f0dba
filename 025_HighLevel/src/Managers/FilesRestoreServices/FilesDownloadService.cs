/*
 * Downloads remote file trees into a local target folder, deciding through a conflict resolver
 * what happens to files that already exist there. A fresh request fetches one tree per requested
 * id and applies one resolution to every conflict. A follow-up request rebuilds only the trees
 * left over from a reported conflict and applies per-file overrides. Both feed a shared
 * DownloadContext into the base ProcessFilesTree, whose per-file callback skips, downloads, or
 * reports a conflict carrying the root and file ids still pending.
 */
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.FileDownloader;
using CoreStructure.HighLevelLogic.RestoreFiles;
using CoreStructure.RestoreServices.Enums;
using Communication.PublicApi;
using NLog;
using Newtonsoft.Json;
using HighLevel.Managers.FilesRestoreServices.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using WebSocketCommunication.Messages.IncomingMessages;
using WebSocketCommunication.Messages.OutgoingMessages;

namespace HighLevel.Managers.FilesRestoreServices;

public class FilesDownloadService : BaseFilesProcessingService, IFilesDownloadService
{
    public FilesDownloadService(
        IFileDownloader fileDownloader,
        PublicApiClient publicApiClient,
        ILogger logger,
        IFilesRestoreProgressHandler progressHandler
        )
        : base(fileDownloader, publicApiClient, logger, progressHandler)
    {
    }

    /// <summary>
    /// Starts a download from scratch: trees are fetched one requested id at a time, and every
    /// conflict gets the single resolution carried in the request.
    /// </summary>
    public async Task DownloadFiles(FilesDownloadRequest filesDownloadRequest, Guid downloadId,
        CancellationToken cancellationToken)
    {
        Dictionary<long, FilesTree> filesTrees = await BuildFilesTrees(filesDownloadRequest.FileIds,
            async ids => await publicApiClient.GetTreeItemsFromFiles(ids));

        IConflictResolver conflictResolver =
            new UniformConflictResolver(filesDownloadRequest.ConflictResolution);

        await DownloadFilesInternal(filesTrees, filesDownloadRequest.Target.Path, downloadId, cancellationToken,
            conflictResolver);
    }

    /// <summary>
    /// Resumes after a reported conflict: the resolver built from the request decides per file, and
    /// only the conflicted root plus the roots listed as remaining are fetched again.
    /// </summary>
    public async Task DownloadFiles(FilesDownloadConflictResolutionRequest filesDownloadConflictResolutionRequest,
        Guid downloadId, CancellationToken cancellationToken)
    {
        ConflictOverrideResolver conflictResolver = new(filesDownloadConflictResolutionRequest);
        Dictionary<long, FilesTree> filesTrees =
            await PrepareFileTrees(filesDownloadConflictResolutionRequest);

        await DownloadFilesInternal(filesTrees, filesDownloadConflictResolutionRequest.Path, downloadId,
            cancellationToken,
            conflictResolver);
    }

    private async Task DownloadFilesInternal(Dictionary<long, FilesTree> filesTrees, string path, Guid downloadId,
        CancellationToken cancellationToken, IConflictResolver conflictResolver)
    {
        logger.Info("{message} {files to download}", "Start downloading files", JsonConvert.SerializeObject(filesTrees));

        // One context is shared by every per-file callback of this run, giving each the trees, the
        // target folder and the resolver.
        DownloadContext downloadContext = new()
        {
            FilesTrees = filesTrees,
            TargetPath = path,
            ConflictResolver = conflictResolver
        };

        await ProcessFilesTree(filesTrees, path, downloadId, cancellationToken,
            async (file, fullPath, fileIndex, rootIndex, ct) =>
            {
                return await ProcessDownloadFile(file, fullPath, fileIndex, rootIndex, ct, downloadContext);
            });
    }

    /// <summary>
    /// Returns false only when a conflict is reported to the client; skipping, downloading a new
    /// file, replacing, or any other resolution returns true.
    /// </summary>
    private async Task<bool> ProcessDownloadFile(FileNode file, string fullPath, int fileIndex, int rootIndex,
        CancellationToken cancellationToken, DownloadContext context)
    {
        if (File.Exists(fullPath))
        {
            ConflictResolutionEnum resolution = context.ConflictResolver.ResolveConflict(file.FileId);

            switch (resolution)
            {
                case ConflictResolutionEnum.ReportConflictToClient:
                    ReportConflictAndStop(context, rootIndex, fileIndex, file, fullPath);
                    return false;
                case ConflictResolutionEnum.Skip:
                    return true;
            }
        }

        // Reached when the file is missing, or when it exists and the resolver chose neither
        // reporting nor skipping; the resolver is asked again and only Replace overwrites, so any
        // other value leaves the existing file untouched.
        if (!File.Exists(fullPath) ||
            context.ConflictResolver.ResolveConflict(file.FileId) == ConflictResolutionEnum.Replace)
        {
            await DownloadFileWithProgress(file, cancellationToken, fullPath);
        }

        return true;
    }

    private void ReportConflictAndStop(DownloadContext context, int rootIndex,
        int fileIndex, FileNode file, string fullPath)
    {
        // rootIndex is read as a position in the dictionary's enumeration order, the same order
        // used for the remaining roots below.
        var currentRoot = context.FilesTrees.ElementAt(rootIndex);

        // Files are ordered by path depth, counting segments split on '/', and OrderBy is stable
        // so equal depths keep their order; e.g. 'c.txt' (1), 'a/b.txt' (2), 'a/b/d.txt' (3) with
        // fileIndex 0 leaves the ids of a/b.txt and a/b/d.txt, excluding the conflicted file.
        List<FileNode> orderedFiles = currentRoot.Value.Files
            .OrderBy(x => x.Path
                .Split(Path.AltDirectorySeparatorChar).Length).ToList();

        List<long> remainingFilesIds = orderedFiles
            .Skip(fileIndex + 1)
            .Select(f => f.FileId)
            .ToList();

        List<long> remainingRootIds = context.FilesTrees
            .Skip(rootIndex + 1)
            .Select(root => root.Key)
            .ToList();

        // The fields mirror what PrepareFileTrees reads back: the conflicted root and file, the
        // files after it in that root, and the roots after it.
        DownloadConflict conflictMessage = new()
        {
            RemainingNodesFileIds = remainingRootIds,
            Path = context.TargetPath,
            DownloadGuid = progressHandler.RestoreGuid,
            ConflictedNode = new ConflictedNode
            {
                ConflictedNodeId = currentRoot.Key,
                ConflictedFileId = file.FileId,
                FileName = file.Name,
                Path = fullPath,
                RemainingFilesIds = remainingFilesIds
            }
        };

        logger.Info("{message} {conflict}", "Download conflict reported", JsonConvert.SerializeObject(conflictMessage));
        progressHandler.ReportConflict(conflictMessage);
    }

    /// <summary>
    /// Each id gets its own sequential call and becomes its tree's key; an empty list yields an
    /// empty dictionary, and a repeated id makes Add throw.
    /// </summary>
    private async Task<Dictionary<long, FilesTree>> BuildFilesTrees(List<long> fileIds,
        Func<List<long>, Task<FilesTree>> getTreeFunc)
    {
        Dictionary<long, FilesTree> filesTrees = new();

        foreach (long fileId in fileIds)
        {
            filesTrees.Add(fileId, await getTreeFunc([fileId]));
        }

        return filesTrees;
    }
    
    private async Task<Dictionary<long, FilesTree>> PrepareFileTrees(
        FilesDownloadConflictResolutionRequest filesDownloadConflictResolutionRequest)
    {
        Dictionary<long, FilesTree> filesTrees = new();

        if (filesDownloadConflictResolutionRequest.ConflictedNode != null)
        {
            FilesTree conflictedNodeTree = await publicApiClient.GetTreeItemsFromFiles([
                filesDownloadConflictResolutionRequest.ConflictedNode.NodeId
            ]);

            // The conflicted file is captured before filtering because the remaining-ids list
            // excludes it.
            FileNode? conflictedItem = conflictedNodeTree.Files.FirstOrDefault(x =>
                x.FileId == filesDownloadConflictResolutionRequest.ConflictedNode.FileId);

            if (filesDownloadConflictResolutionRequest.ConflictedNode.RemainingFilesIds != null)
            {
                HashSet<long> remainingIdsSet = new(filesDownloadConflictResolutionRequest.ConflictedNode
                    .RemainingFilesIds);
                conflictedNodeTree.Files = conflictedNodeTree.Files
                    .Where(f => remainingIdsSet.Contains(f.FileId))
                    .ToList();
            }

            // The conflicted file is put at the head of the filtered list; if it is no longer in
            // the tree, the filtered list stays as it is.
            if (conflictedItem != null)
            {
                List<FileNode> tempFilesList = new(conflictedNodeTree.Files.Count + 1) { conflictedItem };
                tempFilesList.AddRange(conflictedNodeTree.Files.Where(file => file.FileId != conflictedItem.FileId));
                conflictedNodeTree.Files = tempFilesList;
            }

            if (!filesTrees.ContainsKey(filesDownloadConflictResolutionRequest.ConflictedNode.NodeId))
            {
                filesTrees.Add(filesDownloadConflictResolutionRequest.ConflictedNode.NodeId, conflictedNodeTree);
            }
        }

        // Remaining roots follow the conflicted node; a null list adds nothing, while an id equal
        // to the conflicted node's id makes Add throw.
        foreach (long rootDirectoryId in filesDownloadConflictResolutionRequest.RemainingNodesFileIds ?? Enumerable.Empty<long>())
        {
            filesTrees.Add(rootDirectoryId, await publicApiClient.GetTreeItemsFromFiles([rootDirectoryId]));
        }

        return filesTrees;
    }

    /// <summary>
    /// The null! initializers rely on every property being set where the context is created.
    /// </summary>
    private class DownloadContext
    {
        public Dictionary<long, FilesTree> FilesTrees { get; set; } = null!;
        public string TargetPath { get; set; } = null!;
        public IConflictResolver ConflictResolver { get; set; } = null!;
    }
}
