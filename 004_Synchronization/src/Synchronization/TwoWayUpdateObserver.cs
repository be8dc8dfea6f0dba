/*
 * Observer for two-way roots that detects server-side changes by comparing stored folder revisions
 * with those the files service reports. EnqueueRequests gathers every database folder under the
 * path and sends their ids and revisions in one CheckRevisions call. For each returned folder, it
 * reads the remote listing and compares it with the element cache and the local database.
 * Differences go into a QuickFSTree as add, update or recursive-remove entries. A non-empty tree
 * is queued on the root as a two-way update request carrying the server revisions. Start and Stop
 * do nothing and ShouldBeStarted is always true, so all the work happens inside EnqueueRequests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseStructures;
using Communication.FilesMicroService;
using Communication.FilesMicroService.Requests;
using Communication.FilesMicroService.Responses;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CachedFileSystem.Exception;
using CoreStructure.FunctionalSubsystems.CachedFileSystem.RemoteActions;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.RemoteCommunication.Exceptions;
using Helpers;
using JalraNia.HighLevelLogic.ErrorHandling;
using GarraNia.Paths;
using Synchronization.ObserversCommon;
using Synchronization.ObserversCommon.ErrorHandling;
using Synchronization.ObserversCommon.PassiveObservers;
using Synchronization.PassiveObservers.Operations;
using UsnJorunalReader.Exceptions;

namespace Synchronization
{
    internal class TwoWayUpdateObserver : FSObserver
    {
        private readonly SynchronizationObjectFactory _synchronizationObjectFactory;
        private readonly ObservedRootCollection<ObservedRoot> _observedRootCollection;
        private readonly ISourceAccessManager _sourceManager;
        private readonly IRemoteServiceClient _serviceClient;
        private readonly RemoteElementParser _remoteElementParser;

        public TwoWayUpdateObserver(
            ISynchronizationDatabase synchronizationDatabase,
            IErrorHandler errorHandler,
            ObserverHelper observerHelper,
            SynchronizationObjectFactory rootFactory,
            IRemoteServiceClient serviceClient,
            RemoteElementParser remoteElementParser,
            ObservedRootCollection<ObservedRoot> observedRootCollection,
            ISourceAccessManager accessManager,
            ILoggedUserContext loggedUserCtx)
            : base(synchronizationDatabase, errorHandler, observerHelper, loggedUserCtx)
        {
            _synchronizationObjectFactory = rootFactory;
            _observedRootCollection = observedRootCollection;
            _sourceManager = accessManager;
            _serviceClient = serviceClient;
            _remoteElementParser = remoteElementParser;
        }

        protected override bool CanObserve(ObservedRoot localPath)
        {
            // Only roots whose SynchronizationType is TwoWay are observed.
            return localPath.SynchronizationType == SynchronizationType.TwoWay;
        }

        protected override ActionChainPolicy OnElementAdded(IBardLocalPath localPathToElement, bool userNewRoot)
        {
            // The chain continues for every added element; this observer takes no action of its
            // own on additions.
            return ActionChainPolicy.ContinueAction;
        }

        public override bool ShouldBeStarted
        {
            get
            {
                return true; 
            }
        }

        public override void Start()
        {
        }

        public override void Stop()
        {
        }

        public override void EnqueueRequests(IBardLocalPath localPath, SyncNowMode mode)
        {
            // PassiveOnly requests skip this observer entirely, since all of its work is an active
            // query of the server.
            if (mode == SyncNowMode.PassiveOnly)
            {
                return;
            }
            ObservedRoot observedRoot = _observedRootCollection.GetRootForPath(localPath);
            // Within this method the connection is used only to check whether a local element is
            // still a file.
            ISourceConnection localSourceHelper = _sourceManager.CreateConnection(localPath);

            // Paths under roots of any other type produce no request.
            if (observedRoot.SynchronizationType != SynchronizationType.TwoWay)
                return;
            QuickFSTree resultTree = new QuickFSTree();

            ICollection<ISynchronizedFolder> allFolders = SynchronizationDatabase.GetAllFoldersBelow(localPath);
            FilesRevisionsRequest request = new FilesRevisionsRequest();
            // Maps the int-cast database id back to the folder's local path, because the server
            // replies carry only ids and the tree needs paths.
            Dictionary<int, IBardLocalPath> pathById = new Dictionary<int, IBardLocalPath>();
            foreach (ISynchronizedFolder folder in allFolders)
            {
                // Folders without a DatabaseId are skipped, and an id already in the request is
                // not added again, so each folder id is sent at most once.
                if (folder.DatabaseId.HasValue && request.FilesRevisions.All(x => x.FileId != folder.DatabaseId.Value))
                {
                    try
                    {
                        // A folder whose path raises PathTooLongException is skipped and is
                        // neither queried nor mapped.
                        pathById.Add((int)folder.DatabaseId.Value, folder.LocalPath);
                        request.FilesRevisions.Add(new FileRevisionRequest() { FileId = folder.DatabaseId.Value, Revision = folder.Revision });
                    }
                    //имеем дело с длинными путями
                    catch (PathTooLongException)
                    {
                        continue;
                    }
                }
            }

            IDictionary<long, FileRevision> db = new Dictionary<long, FileRevision>();
            FilesRevisionsResponse response;

            try
            {
                // The async call is waited on synchronously. Any failure, such as an unreachable
                // service, writes the message to the console and returns without queueing
                // anything.
                response = _serviceClient.CheckRevisions(request).GetAwaiter().GetResult();
                // Server revisions keyed by file id; this map is passed along with the request at
                // the end.
                db = response.FilesRevisions.ToDictionary(x => x.FileId.Value, v => new FileRevision(v.FileId, v.Revision));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                //удаленный ресурс пока не доступен или еще какие-нибудь причины
                return;
            }

            foreach (FileRevisionResponse revision in response.FilesRevisions)
            {
                // A reply without a revision means the server no longer has the folder. The whole
                // local folder is marked for recursive removal, and no listing is fetched for it.
                if (!revision.Revision.HasValue)
                {
                    resultTree.AddRootedPath(pathById[(int)revision.FileId.Value], QuickTreeAction.RemoveThisFolderRecursivelly,null);
                    continue;
                }

                IBardLocalPath curLocalPath = pathById[(int)revision.FileId.Value];
                // A folder still on the server is marked for child updates first; its remote
                // listing then decides which entries go below it.
                resultTree.AddRootedPath(curLocalPath, QuickTreeAction.AddFolderOrUpdateChildren,null);

                try
                {
                    ElementResponse curDirInformation = _serviceClient.GetElementInformation(revision.FileId.Value)
                                                                      .GetAwaiter().GetResult();
                    RemoteDirectory curRemoteDir =
                        _remoteElementParser.GetRemoteDirectory(curDirInformation);

                    #region обход существующих файлов
                    // Files missing from the element cache are added. Cached files are updated
                    // only when the server revision differs and the local element is still a file.
                    // For example, cached revision 3 against server revision 4 on a local file
                    // gives an update, while equal revisions give nothing.
                    foreach (var file in curRemoteDir.Files)
                    {
                        try
                        {
                            IBardLocalPath subFileLocalPath = curLocalPath.Combine(file.Name);
                            // Remote files flagged as damaged produce no entry.
                            if (file.IsDamaged) continue;
                            ISynchronizedElement synchronizedElement;

                            //файла нет в базе - его нужно сохранить
                            if (!observedRoot.ElementsCache.TryGetElementData(subFileLocalPath, out synchronizedElement))
                            {
                                resultTree.AddRootedPath(subFileLocalPath, QuickTreeAction.AddFileOrUpdateLastChange, null);
                            }
                            else if (synchronizedElement.Revision != file.Revision && localSourceHelper.GetStatus(subFileLocalPath) == LocalElementStatus.File)
                            {
                                //ревизии разные значит на сервере версия новее
                                resultTree.AddRootedPath(subFileLocalPath, QuickTreeAction.AddFileOrUpdateLastChange, null);
                            }
                        }
                        catch (PathTooLongException)
                        {
                            continue;
                        }
                    }
                    #endregion

                    #region обход существующих подпапок
                    // Only subfolders unknown to the cache are added; subfolders already in the
                    // cache get no entry from this loop.
                    foreach (var directory in curRemoteDir.SubDirectories)
                    {
                        try
                        {
                            IBardLocalPath subDirLocalPath = curLocalPath.Combine(directory.Name);
                            ISynchronizedElement synchronizedElement;

                            //сабдиректории нет в базе - ее нужно докачать
                            if (!observedRoot.ElementsCache.TryGetElementData(subDirLocalPath, out synchronizedElement))
                            {
                                resultTree.AddRootedPath(subDirLocalPath, QuickTreeAction.AddFolderOrUpdateChildren, null);
                            }
                        }
                        catch (PathTooLongException)
                        {
                            continue;
                        }
                    }
                    #endregion

                    #region обход локальных файлов, которых нет в результатх запроса

                    //было бы логично сделать этот обход в базе в ObserverHelper, но
                    //метод GetAllFilesData(l) GetAllFoldersData(l) нужен только здесь, и
                    //без обоих методов считать этот код корректным нельзя.
                    //(понадобится корректирующий код много выше)

                    using (IEnumerator<ISynchronizedFile> fileEnumerator = SynchronizationDatabase.GetAllFilesData(curLocalPath).GetEnumerator())
                    {
                        while (fileEnumerator.MoveNext())
                        {
                            ISynchronizedFile dbSubFile = fileEnumerator.Current;
                            try
                            {
                                IBardLocalPath subFileLocalPath = curLocalPath.Combine(dbSubFile.Name);
                                // A database file whose name is missing from the remote listing is
                                // queued with the recursive removal action. The names are compared
                                // with string !=, which is ordinal and case-sensitive, so a name
                                // that differs only in case counts as missing.
                                if (curRemoteDir.Files.All(f => f.Name != dbSubFile.Name))
                                {
                                    resultTree.AddRootedPath(subFileLocalPath, QuickTreeAction.RemoveThisFolderRecursivelly, null);
                                }
                            }
                            catch (PathTooLongException)
                            {
                                continue;
                            }
                        }
                    }

                    #endregion

                    #region обход локальных папок, которых нет в результатх запроса
                    using (IEnumerator<ISynchronizedFolder> dirEnumerator = SynchronizationDatabase.GetAllFoldersData(curLocalPath).GetEnumerator())
                    {
                        while (dirEnumerator.MoveNext())
                        {
                            ISynchronizedFolder dbSubFolder = dirEnumerator.Current;
                            try
                            {
                                IBardLocalPath subDirLocalPath = curLocalPath.Combine(dbSubFolder.Name);
                                // Same check for folders: a database subfolder that is absent from
                                // the remote subdirectories is removed recursively.
                                if (curRemoteDir.SubDirectories.All(f => f.Name != dbSubFolder.Name))
                                {
                                    resultTree.AddRootedPath(subDirLocalPath, QuickTreeAction.RemoveThisFolderRecursivelly, null);
                                }
                            }
                            catch (PathTooLongException)
                            {
                                continue;
                            }
                        }
                    }
                    #endregion
                }
                catch (FileSystemElementNotFoundException)
                {
                    // If the server reports the folder as missing while it is being listed, the
                    // folder is removed recursively instead of being walked.
                    resultTree.AddRootedPath(curLocalPath, QuickTreeAction.RemoveThisFolderRecursivelly, null);
                }
                catch (RemoteException)
                {
                    // A remote failure for any folder abandons the whole pass and discards the
                    // entries already collected for earlier folders.
                    return;
                }
                catch (Exception)
                {
                    // Any other exception also ends the pass with nothing queued.
                    return;
                }
            }

            // A request is queued only when the tree holds at least one entry. It carries the
            // path, the tree, the current local time and the server revision map.
            if (resultTree.HasAtLeast(1))
            {
                observedRoot.AddSynchronizationRequest(
                    _synchronizationObjectFactory.CreateTwoWayUpdateRequest(localPath, resultTree, DateTime.Now, db));
            }
        }
    }
}
