/*
 * Builds a two-way update request for a path by comparing locally recorded folders with the
 * server. It sends the database id and revision of each folder below the path and gets back the
 * folders the server reports on. For each one it fetches the remote listing and compares the files
 * and subfolders with the elements cache and the database. Each path found goes into a fresh
 * change tree as Add, Search, Modify or Delete. Names failing the path traversal check are skipped
 * with a warning. A non-empty tree, together with the server revisions, is handed to the observed
 * root.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System;
using BaseStructures;
using Communication.FilesMicroService;
using Communication.FilesMicroService.Requests;
using Communication.FilesMicroService.Responses;
using CoreStructure.Communication;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CachedFileSystem.Exception;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.MultiBackupTask;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.RemoteCommunication.Exceptions;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TransferTasksManagement;
using Helpers;
using Helpers.Logging;
using Helpers.Paths;
using GarraNia.Paths;
using NLog;
using Synchronization.ObserversCommon.Enums;
using Synchronization.ObserversCommon.Models;
using UsnJorunalReader.Exceptions;

namespace Synchronization.ObserversCommon.Observers
{
    internal class TwoWayUpdateObserver : FSObserver
    {
        private readonly SynchronizationObjectFactory _synchronizationObjectFactory;
        private readonly ObservedRootCollection<ObservedRoot> _observedRootCollection;
        private readonly ISourceAccessManager _sourceManager;
        private readonly IRemoteServiceClient _serviceClient;
        private readonly RemoteElementParser _remoteElementParser;
        private readonly ILogger _logger;

        public TwoWayUpdateObserver(ISynchronizationDatabase synchronizationDatabase,
            ObserverHelper observerHelper,
            SynchronizationObjectFactory rootFactory,
            IRemoteServiceClient serviceClient,
            RemoteElementParser remoteElementParser,
            ObservedRootCollection<ObservedRoot> observedRootCollection,
            ISourceAccessManager accessManager,
            ILoggedUserContext loggedUserCtx) : base(synchronizationDatabase, observerHelper, loggedUserCtx)
        {
            _synchronizationObjectFactory = rootFactory;
            _observedRootCollection = observedRootCollection;
            _sourceManager = accessManager;
            _serviceClient = serviceClient;
            _remoteElementParser = remoteElementParser;
            _logger = loggedUserCtx.GetLogger();
        }

        /// <summary>
        /// Only roots configured for two-way synchronization are observed.
        /// </summary>
        protected override bool CanObserve(ObservedRoot localPath) => localPath.SynchronizationType == SynchronizationType.TwoWay;

        /// <summary>
        /// Added elements need no work here; the action chain simply continues.
        /// </summary>
        protected override ActionChainPolicy OnElementAdded(IBardLocalPath localPathToElement, bool userNewRoot) => ActionChainPolicy.ContinueAction;

        public override bool ShouldBeStarted => true;

        public override void EnqueueRequests(IBardLocalPath localPath, SyncNowMode mode, IFileBackupStateMonitor monitor,
            PathExistenceCheckCache pathExistenceCheckCache = null)
        {
            // Offline-inclusive runs are not handled by this observer and produce no request.
            if (mode == SyncNowMode.IncludeOffline)
                return;
            // The root lookup and connection run before the type check. The connection is used
            // later to test whether paths exist locally.
            ObservedRoot observedRoot = _observedRootCollection.GetRootForPath(localPath);
            ISourceConnection sourceConnection = _sourceManager.CreateConnection(localPath, pathExistenceCheckCache);
            if (!(observedRoot.SynchronizationType == SynchronizationType.TwoWay))
                return;
            QuickFSTree quickFsTree = new QuickFSTree();
            ICollection<ISynchronizedFolder> allFoldersBelow = SynchronizationDatabase.GetAllFoldersBelow(localPath);
            FilesRevisionsRequest request = new FilesRevisionsRequest();
            Dictionary<int, IBardLocalPath> folderMap = new Dictionary<int, IBardLocalPath>();
            string path = localPath.ToString();
            foreach (ISynchronizedFolder folder in allFoldersBelow)
            {
                // Each folder name is checked against the requested path string, not against the
                // folder's own parent.
                if (ShouldSkipPath(path, folder.Name))
                    continue;
                // Folders without a database id cannot be asked about, so they are left out of the
                // request.
                if (!folder.DatabaseId.HasValue)
                {
                    continue;
                }
                else
                {
                    // Avoids sending the same id twice; Any scans the list, so each check is
                    // linear.
                    if (request.FilesRevisions.Any(x => x.FileId == folder.DatabaseId.Value))
                        continue;
                    try
                    {
                        // The map turns ids in the response back into local paths. A
                        // PathTooLongException drops the folder without any record.
                        folderMap.Add((int)folder.DatabaseId.Value, folder.LocalPath);
                        request.FilesRevisions.Add(new FileRevisionRequest
                        {
                            FileId = folder.DatabaseId.Value,
                            Revision = folder.Revision
                        });
                    }
                    catch (PathTooLongException)
                    {
                    }
                }
            }

            Dictionary<long, global::Synchronization.FileRevision> serverRevisions = new Dictionary<long, global::Synchronization.FileRevision>();
            FilesRevisionsResponse response;
            try
            {
                response = _serviceClient.CheckRevisions(request).GetAwaiter().GetResult();
                // A null or duplicate FileId in the response throws inside this try and ends the
                // method.
                serverRevisions = response.FilesRevisions.ToDictionary(x => x.FileId.Value, v => new global::Synchronization.FileRevision(v.FileId, v.Revision));
            }
            catch (Exception exception)
            {
                // Logged at Info level only; no request is queued.
                IbardLogManager.ApplicationWideLogger.Info(exception);
                return;
            }

            foreach (FileRevisionResponse revisionResponse in response.FilesRevisions)
            {
                // A response with no revision marks only that folder for deletion.
                if (!revisionResponse.Revision.HasValue)
                {
                    // An id missing from folderMap throws KeyNotFoundException. This line is
                    // outside the inner try, so the exception leaves EnqueueRequests.
                    quickFsTree.AddRootedPath(folderMap[(int)revisionResponse.FileId.Value], QuickTreeAction.Delete);
                    continue;
                }

                IBardLocalPath newLocalPath = folderMap[(int)revisionResponse.FileId.Value];
                // The folder itself is marked Search before its contents are compared.
                quickFsTree.AddRootedPath(newLocalPath, QuickTreeAction.Search);
                string lpString = newLocalPath.ToString();
                try
                {
                    ElementResponse existingFolderInfo;
                    try
                    {
                        existingFolderInfo =
                            _serviceClient.GetElementInformation(revisionResponse.FileId.Value).GetAwaiter().GetResult();
                    }
                    catch (BackendCommunicationException e) when
                        (e.StatusCode == HttpStatusCode.Forbidden || e.StatusCode == HttpStatusCode.NotFound)
                    {
                        // Forbidden or NotFound marks the folder deleted, using its path from the
                        // database, and skips the content comparison.
                        IBardLocalPath folderLocalPath = SynchronizationDatabase.GetFolderData(revisionResponse.FileId.Value).LocalPath;
                        quickFsTree.AddRootedPath(folderLocalPath, QuickTreeAction.Delete);
                        continue;
                    }

                    RemoteDirectory remoteDirectory = _remoteElementParser.GetRemoteDirectory(existingFolderInfo);

                    foreach (RemoteFile remoteFile in remoteDirectory.Files)
                    {
                        try
                        {
                            if (ShouldSkipPath(lpString, remoteFile.Name))
                                continue;

                            IBardLocalPath remoteFileLocalPath =
                                newLocalPath.Combine(remoteFile.Name);

                            // Damaged remote files get no action. Because their name still appears
                            // in the remote listing, the local-file pass below does not mark them
                            // Delete either.
                            if (remoteFile.IsDamaged)
                                continue;

                            // A file absent from the cache is marked Add. If the cached revision
                            // is lower and the file exists locally, it is marked Search; if higher
                            // and it exists, Modify. For example, cached 3 against remote 5 gives
                            // Search. Equal revisions add nothing.
                            if (!observedRoot.ElementsCache.TryGetElementData(remoteFileLocalPath, out ISynchronizedElement elementData))
                                quickFsTree.AddRootedPath(remoteFileLocalPath, QuickTreeAction.Add);
                            else if (elementData.Revision < remoteFile.Revision && sourceConnection.GetStatus(remoteFileLocalPath) != LocalElementStatus.NotExisting)
                                quickFsTree.AddRootedPath(remoteFileLocalPath, QuickTreeAction.Search);
                            else if (elementData.Revision > remoteFile.Revision && sourceConnection.GetStatus(remoteFileLocalPath) != LocalElementStatus.NotExisting)
                                quickFsTree.AddRootedPath(remoteFileLocalPath, QuickTreeAction.Modify);
                        }
                        catch (PathTooLongException)
                        {
                        }
                    }

                    foreach (RemoteDirectory remoteDirectoryy in remoteDirectory.SubDirectories)
                    {
                        try
                        {
                            if (ShouldSkipPath(lpString, remoteDirectoryy.Name))
                                continue;

                            IBardLocalPath remoteDirectoryLocalPath =
                                newLocalPath.Combine(remoteDirectoryy.Name);
                            
                            // Folders use the opposite existence test from files: a cached folder
                            // with a differing revision is marked only when it is missing locally.
                            if (!observedRoot.ElementsCache.TryGetElementData(remoteDirectoryLocalPath, out ISynchronizedElement elementData))
                                quickFsTree.AddRootedPath(remoteDirectoryLocalPath, QuickTreeAction.Add);
                            else if (elementData.Revision < remoteDirectoryy.Revision && sourceConnection.GetStatus(remoteDirectoryLocalPath) == LocalElementStatus.NotExisting)
                                quickFsTree.AddRootedPath(remoteDirectoryLocalPath, QuickTreeAction.Search);
                            else if (elementData.Revision > remoteDirectoryy.Revision && sourceConnection.GetStatus(remoteDirectoryLocalPath) == LocalElementStatus.NotExisting)
                                quickFsTree.AddRootedPath(remoteDirectoryLocalPath, QuickTreeAction.Modify);
                        }
                        catch (PathTooLongException)
                        {
                        }
                    }

                    // A recorded local file whose exact name (ordinal, case-sensitive) is absent
                    // from the remote listing is marked Delete.
                    ICollection<ISynchronizedFile> fsLocalFiles = SynchronizationDatabase.GetAllFilesData(newLocalPath);
                    foreach (ISynchronizedFile fSubFile in fsLocalFiles)
                        try
                        {
                            if (ShouldSkipPath(lpString, fSubFile.Name))
                                continue;
                            IBardLocalPath fullLocalPath = newLocalPath.Combine(fSubFile.Name);

                            if (remoteDirectory.Files.All(f => f.Name != fSubFile.Name))
                                quickFsTree.AddRootedPath(fullLocalPath, QuickTreeAction.Delete);
                        }
                        catch (PathTooLongException)
                        {
                        }

                    // The same name-based removal check is applied to recorded subfolders.
                    ICollection<ISynchronizedFolder> fsLocalDirectories = SynchronizationDatabase.GetAllFoldersData(newLocalPath);
                    foreach (ISynchronizedFolder dSubFolder in fsLocalDirectories)
                        try
                        {
                            if (ShouldSkipPath(lpString, dSubFolder.Name))
                                continue;
                            IBardLocalPath fullLocalPath = newLocalPath.Combine(dSubFolder.Name);

                            if (remoteDirectory.SubDirectories.All(f => f.Name != dSubFolder.Name))
                                quickFsTree.AddRootedPath(fullLocalPath, QuickTreeAction.Delete);
                        }
                        catch (PathTooLongException)
                        {
                        }
                }
                catch (FileSystemElementNotFoundException)
                {
                    // If the folder no longer exists on the file system, the whole folder is
                    // marked Delete and the loop moves to the next folder.
                    quickFsTree.AddRootedPath(newLocalPath, QuickTreeAction.Delete);
                }
                catch (RemoteException)
                {
                    // Any other failure discards the tree built so far, and no request is queued.
                    return;
                }
                catch (Exception)
                {
                    return;
                }
            }

            // Only a non-empty tree becomes a request, stamped with local time. The observed root
            // may still drop it after sifting.
            if (quickFsTree.HasAtLeast(1))
            {
                observedRoot.AddSynchronizationRequest(_synchronizationObjectFactory.CreateTwoWayUpdateRequest(
                    localPath, quickFsTree, DateTime.Now, serverRevisions));
            }
        }

        /// <summary>
        /// Returns true only when the name would escape the base folder; such names are logged as a
        /// structured warning and skipped.
        /// </summary>
        private bool ShouldSkipPath(string lpCurrentFolderFullPath, string fileName)
        {
            if (PathTraversalChecker.IsPathTraversal(lpCurrentFolderFullPath, fileName))
            {
                _logger.Warn("{message}{basePath}{fileName}",
                    "Possible path traversal attempt",
                    lpCurrentFolderFullPath,
                    fileName);
                return true;
            }

            return false;
        }
    }
}
