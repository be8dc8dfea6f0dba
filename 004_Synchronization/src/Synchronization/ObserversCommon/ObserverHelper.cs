using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TransferTasksManagement;
using System;
using System.Collections.Generic;
using System.Linq;
using CoreStructure.Communication;
using CoreStructure.Configuration;
using TransferGroupsComponents;
using BaseStructures;
using CoreStructure.HighLevel;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.RemoteCommunication;
using Helpers;
using galraRix.Synchronization.PassiveObservers;
using GarraNia.Models;
using GarraNia.Paths;
using GarraNia.Paths.LocalPaths;
using Communication.PublicApi;
using Helpers.Enums;
using NLog;
using RsyncCommunication.Exceptions;
using Synchronization.ObserversCommon.Enums;
using Synchronization.ObserversCommon.Helpers;
using Communication.FilesMicroService;
using Communication.FilesMicroService.Responses;
using Synchronization.ObserversCommon.Interfaces;
using Synchronization.ObserversCommon.Models;
using Synchronization.ObserversCommon.Observers;
using Synchronization.ObserversCommon.SynchronizationRequests;

namespace Synchronization.ObserversCommon
{
    /// <summary>
    /// Represents a class that helps in the process of observing database partitions.
    /// </summary>
    public class ObserverHelper
    {
        /// <summary>
        /// Contains the synchronization database.
        /// </summary>
        private readonly ISynchronizationDatabase _synchronizationDatabase;

        /// <summary>
        /// Gets the synchronization database.
        /// </summary>
        public ISynchronizationDatabase SynchronizationDatabase => _synchronizationDatabase;

        public ISynchronizationDatabaseHandlesManager SynchronizationHandles { get; }
        private readonly ITransferTasksManager _tasksManager;
        private readonly ITransferTasksFactory _tasksFactory;
        private readonly IUploadTasksStatistics _statistics;
        private readonly SynchronizationObjectFactory _globalFactory;
        private readonly IStreamDecoratorProviderFactory _cryptingDecorator;
        private readonly IRemoteServiceClient _remoteServiceClient;
        private readonly RemoteElementParser _remoteElementParser;
        private readonly PublicApiClient _publicApiClient;
        private readonly IFileBackupMonitorProvider _fileBackupMonitorProvider;
        private readonly ProfileConfiguration _configuration;
        private readonly ILogger _logger;

        public ILoggedUserContext LoggedUserContext { get; }

        /// <summary>
        /// Contains a flag that indicates if the database and file system must be in synchronization.
        /// </summary>
        private bool _started;
        private readonly object _startedLock = new object();

        #region SyncLists

        private List<NonRootElement> _elementsToAdd = new List<NonRootElement>();
        private List<NonRootElement> _elementsToUpadte = new List<NonRootElement>();

        #endregion

        #region Init

        /// <summary>
        /// Initializes a new instance of the <see cref="ObserverHelper"/> class.
        /// </summary>
        /// <param name="synchronizationDatabase">
        /// The synchronization database.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Some argument is null.
        /// </exception>
        internal ObserverHelper(
            ISynchronizationDatabase synchronizationDatabase,
            ITransferTasksManager tasksManager,
            ITransferTasksFactory tasksFactory,
            ISynchronizationDatabaseHandlesManager synchronizationHandles,
            ObservedRootCollection<ObservedRoot> globalCollection,
            IUploadTasksStatistics statistics,
            SynchronizationObjectFactory globalFactory,
            ILoggedUserContext loggedUserContext, 
            IStreamDecoratorProviderFactory cryptingDecorator,
            IRemoteServiceClient remoteServiceClient,
            RemoteElementParser remoteElementParser,
            PublicApiClient publicApiClient,
            IFileBackupMonitorProvider fileBackupMonitorProvider,
            ProfileConfiguration configuration,
            ILogger logger)
        {
            LoggedUserContext = loggedUserContext;
            _synchronizationDatabase = synchronizationDatabase ?? throw new ArgumentNullException(nameof(synchronizationDatabase));
            _tasksFactory = tasksFactory ?? throw new ArgumentNullException(nameof(tasksFactory));
            _tasksManager = tasksManager ?? throw new ArgumentNullException(nameof(tasksManager));
            SynchronizationHandles = synchronizationHandles ?? throw new ArgumentNullException(nameof(synchronizationHandles));
            _statistics = statistics ?? throw new ArgumentNullException(nameof(statistics));
            _globalFactory = globalFactory;
            GlobalCollection = globalCollection;
            _cryptingDecorator = cryptingDecorator;
            _remoteServiceClient = remoteServiceClient;
            _remoteElementParser = remoteElementParser;
            _publicApiClient = publicApiClient;
            _fileBackupMonitorProvider = fileBackupMonitorProvider;
            _configuration = configuration;
            _logger = logger;
        }
        public SynchronizationObjectFactory GlobalFactory => _globalFactory;
        public ObservedRootCollection<ObservedRoot> GlobalCollection { get; }

        private readonly ThreadSafeEventWrapper<SynchronizationRequestEventArgs> _safeAdditionalRequestAdded = new ThreadSafeEventWrapper<SynchronizationRequestEventArgs>();

        internal event EventHandler<SynchronizationRequestEventArgs> AdditionalRequestAdded
        {
            add => _safeAdditionalRequestAdded.AddHandler(value);
            remove => _safeAdditionalRequestAdded.RemoveHandler(value);
        }

        /// <summary>
        /// Handlers are raised through the thread-safe wrapper, so they can be added or removed
        /// while a request is being raised.
        /// </summary>
        internal void OnAddAdditionalRequest(ISynchronizationRequest req) => _safeAdditionalRequestAdded.Raise(this, new SynchronizationRequestEventArgs(req));

        #endregion

        #region Handling

        /// <summary>
        /// Handles the exception during synchronization using the method
        /// passed as parameter.
        /// </summary>
        /// <param name="backgroundSynchronizationTask">
        /// Method where the synchronization task is to be executed asynchronously.
        /// </param>
        internal void HandleSynchronizationErrors(Action backgroundSynchronizationTask)
        {
            // Exceptions from the task are logged and not rethrown, so the background caller keeps
            // running.
            try
            {
                backgroundSynchronizationTask();
            }
            catch (Exception e)
            {
                _logger.Error(e, "{message}", "Error during synchronization task execution.");
            }
        }

        /// <summary>
        /// Helper method that indicates if the element passed as parameter has a hard
        /// difference in hashsum between its local and source version.
        /// </summary>
        /// <param name="synchronizationRoot">
        /// The synchronization root that founds the element.
        /// </param>
        /// <param name="elementData">
        /// The element data retrieved from the database.
        /// </param>
        /// <param name="sourceConnection">
        /// The source connection to handle possible downloads.
        /// </param>
        /// <param name="transferGroup">
        /// Transfer group under which the operations are been handled.
        /// </param>
        /// <returns>
        /// Information about the difference between the hashsum of destination and source files.
        /// </returns>
        public HashSumConsistency ElementIsOutOfDateHard(IObservedRoot synchronizationRoot, ISynchronizedFile elementData, ISourceConnection sourceConnection, ITransferToken token, out string hashsum, ITransferGroup transferGroup = null)
            => ElementDateConsistencyChecker.ElementIsOutOfDateHard(synchronizationRoot, elementData, sourceConnection, token, _cryptingDecorator, out hashsum, transferGroup);

        /// <summary>
        /// Transfers an element by creating an upload task and sending it to the task manager.
        /// </summary>
        /// <param name="synchronizationRoot">Data base partition that founds the path.</param>
        /// <param name="info">File system information that describes the path.</param>
        /// <param name="localPath">Local path of the element to be transferred.</param>
        /// <param name="token"> Token that allows cancelling the operation.</param>
        /// <param name="transferGroup"> Group of upload tasks to which the upload must belong to.</param>
        public void TransferElement(IObservedRoot synchronizationRoot,
            IFSInfo info,
            IBardLocalPath localPath,
            ITransferToken token,
            ITransferGroup transferGroup)
        {
            // The upload is encrypted only when the element is not a directory and the root has
            // Encrypted set to 1.
            bool encrypted = info.Status != LocalElementStatus.LocalDirectory &&
                             synchronizationRoot.RootNode.Encrypted == 1;

            bool forceShadowCopy = _configuration.ForceVSSByDefault;
            RemoteFileDescription rsyncSrcRemoteFileDescription = new RemoteFileDescription(encrypted, synchronizationRoot.RootNode.Compression, false);

            // upload
            if (synchronizationRoot.SynchronizationType == SynchronizationType.OneWay)
            {
                // A group already in PostProcessing is not moved back to Transferring.
                if (transferGroup.DetailedStatus != TransferGroupDetailedStatus.PostProcessing)
                    transferGroup.DetailedStatus = TransferGroupDetailedStatus.Transferring;

                var transferTask = _tasksFactory.CreateUploadTask(localPath, info,
                    localPath.GetFileName(),
                    TransferAction.New,
                    AddItemEffect.Copy,
                    new ConstOverwriteDecisionProvider(false, true),
                    rsyncSrcRemoteFileDescription,
                    forceShadowCopy, token, 0, transferGroup, DateTime.Now, TransferType.Backup);

                // The task is hooked to its group and its size is added to the monitor before it
                // is queued. This way the monitor already counts the bytes when the task starts.
                _tasksFactory.HookUpTransferGroupToUploadTask(transferTask.TransferGroup, transferTask);

                IFileBackupStateMonitor monitor = _fileBackupMonitorProvider.GetMonitor(synchronizationRoot.RootNode.Id);
                monitor.AddFileSize(info.Length);

                _tasksManager.AddToQueue(transferTask);
            }
            else if (synchronizationRoot.SynchronizationType == SynchronizationType.TwoWay)
            {
                // Sync roots queue a commit task instead of an upload. They do not update the
                // backup monitor or the group status.
                _tasksManager.AddToQueue(_tasksFactory.CreateCommitTask(localPath, info, null,
                    localPath.GetFileName(),
                    TransferAction.New,
                    AddItemEffect.Copy,
                    new ConstOverwriteDecisionProvider(false, true),
                    rsyncSrcRemoteFileDescription,
                    forceShadowCopy, token, 0, transferGroup, TransferType.Sync));
            }
        }

        /// <summary>
        /// Hooks an already created upload task to its transfer group and registers its size in the backup monitor.
        /// </summary>
        /// <param name="uploadTransferTask">Upload task to be registered.</param>
        /// <param name="monitorId">Identifier of the backup monitor.</param>
        public void RegisterUploadTask(IUploadTransferTask uploadTransferTask, int monitorId)
        {
            // Same status rule as TransferElement: PostProcessing is never downgraded.
            if (uploadTransferTask.TransferGroup.DetailedStatus != TransferGroupDetailedStatus.PostProcessing)
                uploadTransferTask.TransferGroup.DetailedStatus = TransferGroupDetailedStatus.Transferring;

            _tasksFactory.HookUpTransferGroupToUploadTask(uploadTransferTask.TransferGroup, uploadTransferTask);

            IFileBackupStateMonitor monitor = _fileBackupMonitorProvider.GetMonitor(monitorId);
            // The monitor is looked up by the id passed in, so the caller must pass the root node
            // id that the monitor was created with.
            monitor.AddFileSize(uploadTransferTask.Size);
        }

        /// <summary>
        /// Creates an upload task for the element without sending it to the task manager.
        /// </summary>
        /// <param name="synchronizationRoot">Data base partition that founds the path.</param>
        /// <param name="info">File system information that describes the path.</param>
        /// <param name="localPath">Local path of the element to be transferred.</param>
        /// <param name="token"> Token that allows cancelling the operation.</param>
        /// <param name="transferGroup"> Group of upload tasks to which the upload must belong to.</param>
        /// <returns>The created upload task.</returns>
        private IUploadTransferTask CreateUploadTask(IObservedRoot synchronizationRoot,
            IFSInfo info,
            IBardLocalPath localPath,
            ITransferToken token,
            ITransferGroup transferGroup)
        {
            bool encrypted = false;
            // Without a configuration, shadow copy is forced on.
            bool forceShadowCopy = _configuration?.ForceVSSByDefault ?? true;

            // Encryption follows the root only for elements that are not directories. A missing root
            // node counts as encrypted, because the fallback value is 1.
            if (info.Status != LocalElementStatus.LocalDirectory)
                encrypted = (synchronizationRoot?.RootNode?.Encrypted ?? 1) == 1;

            // A missing root node means no compression.
            bool compression = synchronizationRoot?.RootNode?.Compression ?? false;
            RemoteFileDescription rsyncSrcRemoteFileDescription = new RemoteFileDescription(encrypted, compression, false);

            if (transferGroup.DetailedStatus != TransferGroupDetailedStatus.PostProcessing)
                transferGroup.DetailedStatus = TransferGroupDetailedStatus.Transferring;

            return _tasksFactory.CreateUploadTask(localPath, info,
                localPath.GetFileName(),
                TransferAction.New,
                AddItemEffect.Copy,
                new ConstOverwriteDecisionProvider(false, true),
                rsyncSrcRemoteFileDescription,
                forceShadowCopy, token, 0, transferGroup, DateTime.Now, TransferType.Backup);
        }

        /// <summary>
        /// Downloads a newer version of an element by creating an update task and sending it to the task manager.
        /// </summary>
        /// <param name="synchronizationRoot">Data base partition that founds the path.</param>
        /// <param name="info">File system information that describes the path.</param>
        /// <param name="localPath">Local path of the element to be updated.</param>
        /// <param name="remoteElement">Information of the remote element.</param>
        /// <param name="token"> Token that allows cancelling the operation.</param>
        /// <param name="transferGroup"> Group of tasks to which the download must belong to.</param>
        public void UpdateElement(IObservedRoot synchronizationRoot,
            IFSInfo info,
            IBardLocalPath localPath,
            RemoteElementInformation remoteElement,
            ITransferToken token,
            ITransferGroup transferGroup)
        {
            // The overwrite provider is built with Overwrite as the first approach and CreateNew (keep both) as
            // the second.
            _tasksManager.AddToQueue(_tasksFactory.CreateUpdateTask(localPath, remoteElement, synchronizationRoot.RootNode, transferGroup,
                new ConstDownloadOverwriteDecisionProvider(ApproachToLocalFileOnDownload.Overwrite, ApproachToLocalFileOnDownload.CreateNew),
                TransferAction.New, 0));
        }

        /// <summary>
        /// Registers in the database the remote folder structure below the given local path.
        /// </summary>
        /// <param name="remoteId">Identifier of the remote folder.</param>
        /// <param name="lpLocalPath">Local path that corresponds to the remote folder.</param>
        /// <param name="sourceConnection">Source connection of the local path.</param>
        /// <param name="synchronizationRoot">Synchronization root that founds the path.</param>
        public void CreateStructureLocally(long remoteId, IBardLocalPath lpLocalPath, ISourceConnection sourceConnection, ISynchronizationRoot synchronizationRoot)
        {
            try
            {
                var elementInfo = _remoteServiceClient.GetElementInformation(remoteId).GetAwaiter().GetResult();
                RemoteDirectory cloudFolder = _remoteElementParser.GetRemoteDirectory(elementInfo);
                // If the remote folder's name does not match the local folder name, nothing is
                // recorded for this folder or below it.
                if (cloudFolder.Name != lpLocalPath.GetFileName()) return;

                // An existing entry gets WaitingToDownload added to its flags. A new folder entry
                // is added with WaitingToVerifyForDownload, a MinValue date and the remote id.
                if (SynchronizationDatabase.TryGetElementData(lpLocalPath, out ISynchronizedElement localElement))
                {
                    SynchronizationDatabase.UpdateTransferStatus(lpLocalPath, localElement.LastTransferStatus.ApplyLTSFlag(LastTransferStatus.WaitingToDownload), null);
                }
                else
                {
                    _synchronizationDatabase.AddToSynchronizationAsNonRoot(lpLocalPath, LocalElementStatus.LocalDirectory, LastTransferStatus.WaitingToVerifyForDownload, DateTime.MinValue, cloudFolder.ElementId);
                }

                // The recursion follows only remote subfolders. Files are left to later download
                // checks, and the recursion depth equals the depth of the remote tree.
                foreach (RemoteDirectory remoteDirectory in cloudFolder.SubDirectories)
                {
                    CreateStructureLocally(remoteDirectory.ElementId, lpLocalPath.Combine(remoteDirectory.Name), sourceConnection, synchronizationRoot);
                }
            }
            catch (Exception e)
            {
                // Errors are logged at this level and rethrown, so a failure in a subfolder also
                // ends the caller's walk.
                _logger.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Schedules a synchronization request to be triggered when the file transfer is stopped.
        /// </summary>
        /// <param name="localPath">Path to be synchronized.</param>
        /// <param name="transferGroup">the transfer group object.</param>
        internal void ScheduleActiveWhenStopped(IBardLocalPath localPath, ITransferGroup transferGroup)
        {
            // The handler is declared as null first so the lambda can refer to itself and
            // unsubscribe after its first call. This makes it one-shot: only the first
            // UploadSessionStopped after scheduling raises the active request for localPath.
            EventHandler<EventArgs> uploadSessionStoppedAction = null;
            uploadSessionStoppedAction = (e, f) =>
            {
                OnAddAdditionalRequest(_globalFactory.CreateActiveSynchronizationRequest(localPath));
                _statistics.UploadSessionStopped -= uploadSessionStoppedAction;
            };
            // If the group is obsoleted before any upload session stops, the pending handler is
            // detached, so no request is ever raised for it. Unsubscribing a handler that already
            // removed itself has no effect.
            transferGroup.GroupObsoleted += (e,f) => _statistics.UploadSessionStopped -= uploadSessionStoppedAction;
            _statistics.UploadSessionStopped += uploadSessionStoppedAction;
        }

        public void UpdateParentRevisions(IDictionary<long, FileRevision> revisions)
        {
            // A single write lock covers the whole batch, and each revision update uses it.
            using (var @lock = _synchronizationDatabase.GetDatabaseWriteLock(true))
            {
                foreach (var element in revisions)
                {
                    // Entries without a revision are skipped, and so are ids with no local folder.
                    if (!element.Value.Revision.HasValue) continue;

                    var localElement = _synchronizationDatabase.GetFolderData(element.Key);
                    // Revisions only move forward. For example, a local revision 7 with a remote 9
                    // becomes 9, while a remote 5 is ignored.
                    if (localElement != null && localElement.Revision < element.Value.Revision.Value)
                    {
                        _synchronizationDatabase.UpdateRevision(localElement.LocalPath, element.Value.Revision.Value, @lock);

                    }
                }
            }
        }

        /// <summary>
        /// Gets the extended info for the element in the backend, if the element did not exist 
        /// locally or remotely return an info flagging the element as non existing.  
        /// </summary>
        /// <param name="localPath">Local path of element to get.</param>
        /// <returns>Requested information.</returns>
        private ElementResponse GetRemoteElement(IBardLocalPath localPath)
        {
            //get the local element
            long? id = SynchronizationDatabase.GetElementIdByLocalPath(localPath);
            // Null means the path has no remote id recorded in the database. Callers treat it as
            // "nothing to compare yet" and keep iterating, which is different from a response
            // flagged NotExist.
            if (id == null) return null;

            //retrieve information from the backend
            try
            {
                var elementInfo = _remoteServiceClient.GetElementInformation(id.Value).GetAwaiter().GetResult();
                // Backend dates are converted to local time before callers see them, so they share
                // a time base with local modification dates.
                if(elementInfo.AddDate.HasValue) elementInfo.AddDate = elementInfo.AddDate.Value.ToLocalTime();
                if (elementInfo.ModDate.HasValue) elementInfo.ModDate = elementInfo.ModDate.Value.ToLocalTime();
                return elementInfo;
            }
            catch (BackendCommunicationException e) when (e.StatusCode == System.Net.HttpStatusCode.Forbidden ||
                                                          e.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                // Forbidden and NotFound both become a response flagged as non-existent, so
                // callers handle "no access" the same way as "deleted remotely". Any other backend
                // error propagates to the caller.
                return new ElementResponse(true);
            }
        }

        /// <summary>
        /// Reads and writes of the started flag go through the same lock, so iterations see Stop as
        /// soon as it returns.
        /// </summary>
        public bool IsStarted
        {
            get
            {
                lock (_startedLock)
                {
                    return _started;
                }
            }
        }

        public void Start()
        {
            lock (_startedLock)
            {
                _started = true;
            }
        }

        public void Stop()
        {
            lock (_startedLock)
            {
                _started = false;
            }
        }
        
        public void SynchronizeNow(IQuickFSTree changesTree, IBardLocalPath lpDiscPath, ObservedRoot observedRoot,
            ITransferGroup transferGroup, ITransferToken transferToken, BackupDiffsWithUploadTasks backupDiffsWithUploadTasks,
            long multiFileTaskId, IFileBackupStateMonitor monitor)
        {
            // Backup roots need a diff and upload collector. Any other type runs the two-way pass,
            // which also has a post-order step for folders.
            if (observedRoot.SynchronizationType == SynchronizationType.OneWay)
            {
                if (backupDiffsWithUploadTasks == null) throw new ArgumentNullException(nameof(backupDiffsWithUploadTasks));
                changesTree.IterateChangesTree(observedRoot, lpDiscPath, false, new object[] { transferGroup, transferToken, backupDiffsWithUploadTasks, multiFileTaskId }, transferGroup.SourceConnection, this,
                    SynchronizeNowRec, LoggedUserContext.GetLogger(),monitor);
            }
            else
            {
                changesTree.IterateChangesTree(observedRoot, lpDiscPath, false, new object[] { transferGroup, transferToken }, transferGroup.SourceConnection, this,
                    SynchronizeNowRecTWS, LoggedUserContext.GetLogger(),monitor, SynchronizeNowPostRecTWS);
            }
        }

        internal void SynchronizeFromChangesTree(ObservedRoot synchronizationRoot, IBardLocalPath diskPath, IQuickFSTree qtDiskTree, 
            ITransferGroup transferGroup, ITransferToken transferToken, IFileBackupStateMonitor monitor)
        {
            try
            {
                qtDiskTree.IterateChangesTree(synchronizationRoot, diskPath, false, new object[] {transferGroup, transferToken}, transferGroup.SourceConnection, this,
                    SynchronizeFromChangesTreeRec, LoggedUserContext.GetLogger(),monitor);

                // The lists filled during the iteration are written in one batch after the whole
                // tree is walked, with additions written before updates. Both lists are instance
                // fields, so only one of these passes may run on a helper at a time.
                SynchronizationDatabase.AddToSynchronizationAsNonRoot(_elementsToAdd, synchronizationRoot.RootNode.LocalPath);
                SynchronizationDatabase.UpdateTransferStatus(_elementsToUpadte);
            }
            finally
            {
                // Clearing in finally means an aborted or failed pass never leaks queued rows into
                // the next pass.
                _elementsToAdd.Clear();
                _elementsToUpadte.Clear();

                // Obsoletion is checked even when the iteration throws, so the group is never left
                // open by a failed pass.
                transferGroup.CheckGroupObsoletion();
            }
        }

        /// <summary>
        /// Performs a synchronization using the changes tree that resulted from an ordinary
        /// observer cycle.
        /// </summary>
        /// <param name="qtCurrentPath">Current QTree being iterated recursively</param>
        /// <param name="lpCurrentPath">Local path that corresponds to the current QTree</param>
        /// <param name="isRoot">Flag for iteration after synch root</param>
        /// <param name="fCurrentPath">File system path information that corresponds to the current QTree</param>
        /// <param name="ldbCurrentPath">Database element that corresponds to the current QTree</param>
        /// <param name="parameter">
        /// Additional parameter, in this case {
        /// [0] Transfer group associated with the uploads,
        /// [1] Transfer token
        /// }
        /// </param>
        /// <param name="lockIsAvailable">if the databave write lock is available</param>
        /// <returns>Return object that indicates if iteration should continue.</returns>
        private IterationResult<bool> SynchronizeFromChangesTreeRec(IObservedRoot synchronizationRoot, IQuickFSTree qtCurrentPath, IBardLocalPath lpCurrentPath, bool isRoot, 
            IFSInfo fCurrentPath, ISynchronizedElement ldbCurrentPath, object parameter, bool lockIsAvailable)
        {
            object[] parameters = (object[])parameter;
            var transferGroup = (ITransferGroup)parameters[0];
            var transferToken = (ITransferToken)parameters[1];

            // cancellation
            if (!transferToken.IsValid || !IsStarted) return new IterationResult<bool>(ContinueInstruction.Abort);

            // Nodes outside the synchronization root are not evaluated, but their children are
            // still visited so the walk can reach the root.
            if (!isRoot) return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);

            var changesPath = synchronizationRoot.GlobalChangesTree.Find(lpCurrentPath);
            // Paths that the global changes tree marks as Delete are left to the deletion handling
            // and are not flagged here.
            if (changesPath != null && changesPath.QuickAction == QuickTreeAction.Delete)
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);
                    
            
            // Check/Create
            if (fCurrentPath == null)
            {
                // A path missing from disk is only flagged when it is known to the database and
                // the changes tree asks for a Check. Otherwise its subtree is skipped.
                if (ldbCurrentPath == null || qtCurrentPath.QuickAction != QuickTreeAction.Check)
                {
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueAncestor);
                }

                // For a folder, every cached descendant is flagged ExistsInDB here, which is why
                // the iteration does not descend into its children.
                if (ldbCurrentPath is ISynchronizedFolder)
                {
                    var children = SynchronizationDatabase.GetAllElementBelowCached(lpCurrentPath, false);
                    ISynchronizedElement childToUpdtateflags = null;
                    foreach (var child in children.GetLocalPaths())
                    {
                        children.TryGetElementData(child, out childToUpdtateflags);
                        _elementsToUpadte.Add(new NonRootElement(child, childToUpdtateflags.LastTransferStatus.ApplyLTSFlag(LastTransferStatus.ExistsInDB)));
                    }
                }

                _elementsToUpadte.Add(new NonRootElement(lpCurrentPath, ldbCurrentPath.LastTransferStatus.ApplyLTSFlag(LastTransferStatus.ExistsInDB)));

                return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueAncestor);
            }
            else
            {
                if (ldbCurrentPath != null)
                {
                    // Elements that are not in synchronization (ignored) are settled, so they and their whole
                    // subtree are skipped.
                    if (ldbCurrentPath.Status != SynchronizationStatus.Synchronized)
                        return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueAncestor);

                    if (qtCurrentPath.QuickAction == QuickTreeAction.Create)
                        _elementsToUpadte.Add(new NonRootElement(lpCurrentPath, ldbCurrentPath.LastTransferStatus.ApplyLTSFlag(LastTransferStatus.WaitingToUpload)));

                    // An Update goes through the add list with WaitingToRecursiveUpload and a
                    // MinValue modification date, not through the update list.
                    if (qtCurrentPath.QuickAction == QuickTreeAction.Update)
                        _elementsToAdd.Add(new NonRootElement(lpCurrentPath, fCurrentPath.Status, LastTransferStatus.WaitingToRecursiveUpload, DateTime.MinValue));

                    if (qtCurrentPath.QuickAction == QuickTreeAction.Check)
                        _elementsToUpadte.Add(new NonRootElement(lpCurrentPath, ldbCurrentPath.LastTransferStatus.ApplyLTSFlag(LastTransferStatus.ExistsInDB)));

                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);
                }

                // A path on disk with no database entry is queued as a new element waiting for
                // recursive upload. Its children are visited and queued the same way.
                _elementsToAdd.Add(new NonRootElement(lpCurrentPath, fCurrentPath.Status, LastTransferStatus.WaitingToRecursiveUpload, DateTime.MinValue));

                return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);
            }
        }

        /// <summary>
        /// Performs a synchronization using the changes tree that resulted from an ordinary
        /// observer cycle.
        /// </summary>
        /// <param name="qtCurrentPath">Current QTree being iterated recursively</param>
        /// <param name="lpCurrentPath">Local path that corresponds to the current QTree</param>
        /// <param name="isRoot">Flag for iteration after synch root</param>
        /// <param name="fCurrentPath">File system path information that corresponds to the current QTree</param>
        /// <param name="ldbCurrentPath">Database element that corresponds to the current QTree</param>
        /// <param name="parameter">
        /// Additional parameter, in this case {
        /// [0] Transfer group associated with the uploads,
        /// [1] Transfer token,
        /// [2] Backup differences and upload tasks,
        /// [3] Identifier of the multi file task
        /// }
        /// </param>
        /// <param name="lockIsAvailable">if the databave write lock is available</param>
        /// <returns>Return object that indicates if iteration should continue.</returns>
        public IterationResult<bool> SynchronizeNowRec(IObservedRoot synchronizationRoot, IQuickFSTree qtCurrentPath, IBardLocalPath lpCurrentPath, bool isRoot,
            IFSInfo fCurrentPath, ISynchronizedElement ldbCurrentPath, object parameter, bool lockIsAvailable)
        {
            object[] parameters = (object[])parameter;
            var transferGroup = (ITransferGroup)parameters[0];
            var transferToken = (ITransferToken)parameters[1];
            var backupDiffsWithUploadTasks = (BackupDiffsWithUploadTasks)parameters[2];
            var multiFileTaskId = (long)parameters[3];

            bool isFolder = ldbCurrentPath is ISynchronizedFolder;

            try
            {
                // This blocks while the multi-file task's monitor is suspended, so pausing a
                // backup takes effect at node granularity.
                _fileBackupMonitorProvider.WaitIfMonitorIsSuspended(multiFileTaskId);

                if (!isRoot)
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings |
                                                     ContinueInstruction.ContinueChildren |
                                                     ContinueInstruction.ContinueAncestor);

                // cancellation
                if (!transferToken.IsValid || !IsStarted) return new IterationResult<bool>(ContinueInstruction.Abort);

                // Check if database element is null and the file system element is not (new file detected)
                if (ldbCurrentPath == null)
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueAncestor);

                // When the root itself is missing from disk, both the diff set and the upload list
                // are nulled. From then on, every ?. call on them in this pass records nothing.
                if (synchronizationRoot.LocalPath.FullPath == lpCurrentPath.FullPath &&
                    fCurrentPath == null)
                {
                    backupDiffsWithUploadTasks.BackupDiffs = null;
                    backupDiffsWithUploadTasks.UploadTransferTasks = null;
                }


                //Filtering.
                if (fCurrentPath != null && !synchronizationRoot.FileFilter.Allow(lpCurrentPath, fCurrentPath))
                {
                    // A file the filter now rejects is reported as Deleted. Its modification date
                    // is reset to MinValue and it is flagged for recursive upload, and its
                    // children are not visited.
                    backupDiffsWithUploadTasks.BackupDiffs?.AddPathToActionsDiffs(lpCurrentPath.ToString(), ActionDiffsType.Delete);
                    SynchronizationDatabase.UpdateModificationDate(lpCurrentPath, DateTime.MinValue);

                    SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, LastTransferStatus.WaitingToRecursiveUpload, null);
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings |
                                                     ContinueInstruction.ContinueAncestor);
                }

                // Check Parent Folder
                bool tempFile = IBardLocalPath.Wrap(lpCurrentPath.FullPath, _logger) is FtpLocalPath || IBardLocalPath.Wrap(lpCurrentPath.FullPath, _logger) is SmbLocalPath;
                if (tempFile)
                {
                    SynchronizationDatabase.TryGetElementData(lpCurrentPath.GetParent(), out ISynchronizedElement parentDir);

                    // A MinValue modification date means the deletion was already recorded, so
                    // files are not reported twice. Folders are always reported.
                    if ((fCurrentPath == null || parentDir != null && parentDir.LastTransferStatus.ContainsLTSFlag(LastTransferStatus.MarkedForDeletion)) &&
                        (_synchronizationDatabase.GetElementData(lpCurrentPath).ModificationDate != DateTime.MinValue || isFolder))
                    {
                        backupDiffsWithUploadTasks.BackupDiffs?.AddPathToActionsDiffs(lpCurrentPath.ToString(), ActionDiffsType.Delete);

                        SynchronizationDatabase.UpdateModificationDate(lpCurrentPath, DateTime.MinValue);
                        SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, LastTransferStatus.MarkedForDeletion, null);

                        return new IterationResult<bool>(ContinueInstruction.ContinueSiblings |
                                                         ContinueInstruction.ContinueChildren |
                                                         ContinueInstruction.ContinueAncestor);
                    }
                }


                // The flags are handled in priority order: WaitingToRecursiveUpload, then
                // WaitingToUpload, then ExistsInDB, then none. An element with several flags is
                // handled only by the first one that matches.
                if (ldbCurrentPath.LastTransferStatus.ContainsLTSFlag(LastTransferStatus.WaitingToRecursiveUpload))
                {
                    // Remove flag.
                    if (fCurrentPath == null)
                    {
                        SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, ldbCurrentPath.LastTransferStatus.RemoveLTSFlag(LastTransferStatus.WaitingToRecursiveUpload), null);
                        // Without ExistsInDB the element was never confirmed in the database, so
                        // clearing the flag is enough and nothing is reported as deleted.
                        if (!ldbCurrentPath.LastTransferStatus.ContainsLTSFlag(LastTransferStatus.ExistsInDB)) return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueAncestor);
                        HandleDeletedLocallyStatus(ldbCurrentPath, lpCurrentPath, isFolder, backupDiffsWithUploadTasks);

                        return new IterationResult<bool>(ContinueInstruction.ContinueSiblings |
                                                       ContinueInstruction.ContinueChildren |
                                                       ContinueInstruction.ContinueAncestor);
                    }

                    // In this branch only files get an upload task. For folders the flag is
                    // cleared and their children carry the uploads.
                    if (!isFolder)
                    {
                        AddBackupDiffAndUploadTask(backupDiffsWithUploadTasks, lpCurrentPath, ActionDiffsType.Add, synchronizationRoot, fCurrentPath, transferToken, transferGroup);
                    }
                    else
                    {
                        SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, ldbCurrentPath.LastTransferStatus.RemoveLTSFlag(LastTransferStatus.WaitingToRecursiveUpload), null);
                    }
                }
                else if (ldbCurrentPath.LastTransferStatus.ContainsLTSFlag(LastTransferStatus.WaitingToUpload))
                {
                    // Remove flag
                    if (fCurrentPath == null)
                    {
                        SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, ldbCurrentPath.LastTransferStatus.RemoveLTSFlag(LastTransferStatus.WaitingToUpload), null);
                        return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueAncestor);
                    }
                    // An FTP or SMB file that is present again loses any MarkedForDeletion flag
                    // set by the parent check above.
                    if (tempFile) SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, ldbCurrentPath.LastTransferStatus.RemoveLTSFlag(LastTransferStatus.MarkedForDeletion), null);

                    // Check if it is ok with the database
                    if ((ElementDateConsistencyChecker.ElementIsOutOfDate(ldbCurrentPath, fCurrentPath) ||
                         fCurrentPath.Status == LocalElementStatus.LocalFile && ElementIsOutOfDateHard(synchronizationRoot, (ISynchronizedFile)ldbCurrentPath, transferGroup.SourceConnection, transferToken, out string hashsum, transferGroup) != HashSumConsistency.Consistent)
                        && !isFolder)
                    {
                        AddBackupDiffAndUploadTask(backupDiffsWithUploadTasks, lpCurrentPath, ActionDiffsType.Update, synchronizationRoot, fCurrentPath, transferToken, transferGroup);
                    }
                    else //Database is fine, so, it is not necessary to upload.
                    {
                        SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, ldbCurrentPath.LastTransferStatus.RemoveLTSFlag(LastTransferStatus.WaitingToUpload), null);
                    }
                }
                else if (ldbCurrentPath.LastTransferStatus.ContainsLTSFlag(LastTransferStatus.ExistsInDB))
                {
                    HandleDeletedLocallyStatus(ldbCurrentPath, lpCurrentPath, isFolder, backupDiffsWithUploadTasks);
                }
                else
                {
                    //Ignore folders.
                    if (isFolder) return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);
                    // An element with no flags is only removed from the database when it is a file
                    // that no longer exists on disk.
                    if (fCurrentPath != null) return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);
                    SynchronizationDatabase.DeleteElement(lpCurrentPath);
                }

                return new IterationResult<bool>(ContinueInstruction.ContinueSiblings |
                                                 ContinueInstruction.ContinueChildren |
                                                 ContinueInstruction.ContinueAncestor);
            }
            catch (Exception z)
            {
                // The error is logged with the node context and rethrown, so the iteration does
                // not continue past a failing node.
                _logger.Error("{message} {root} {qtPath} {lpPath} {fileInfo} {synchElement} {type} {exception}",
                    "Error while observing backup files", synchronizationRoot?.RootNode?.Id, qtCurrentPath?.Name, lpCurrentPath?.FullPath, fCurrentPath?.Name,
                    ldbCurrentPath?.Name,z?.GetType(), z?.Message+z?.StackTrace
                );
                throw;
            }
        }

        private void HandleDeletedLocallyStatus(ISynchronizedElement ldbCurrentPath, IBardLocalPath lpCurrentPath, bool isDirectory, BackupDiffsWithUploadTasks backupDiffsWithUploadTasks)
        {
            backupDiffsWithUploadTasks.BackupDiffs?.AddPathToActionsDiffs(lpCurrentPath.ToString(), ActionDiffsType.Delete);

            // A MinValue date marks an element already recorded as deleted. Such files are only
            // logged, while folders are always reset.
            if (ldbCurrentPath.ModificationDate != DateTime.MinValue || isDirectory)
            {
                SynchronizationDatabase.UpdateModificationDate(lpCurrentPath, DateTime.MinValue);
                SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, ldbCurrentPath.LastTransferStatus.RemoveLTSFlag(LastTransferStatus.ExistsInDB), null);
            }
            else
            {
                _logger.Warn("{message} {localPath} {lastTransferStatus} ", "Current path have minimum modification date", ldbCurrentPath.LocalPath?.FullPath, ldbCurrentPath.LastTransferStatus);
            }
        }

        private void AddBackupDiffAndUploadTask(BackupDiffsWithUploadTasks backupDiffsWithUploadTasks, IBardLocalPath lpCurrentPath, ActionDiffsType actionType, IObservedRoot synchronizationRoot, IFSInfo fCurrentPath, ITransferToken transferToken, ITransferGroup transferGroup)
        {
            backupDiffsWithUploadTasks.BackupDiffs?.AddPathToActionsDiffs(lpCurrentPath.ToString(), actionType);
            // The task is created but not queued. The caller collects the tasks from
            // UploadTransferTasks and registers them itself.
            backupDiffsWithUploadTasks.UploadTransferTasks?.Add(CreateUploadTask(synchronizationRoot, fCurrentPath, lpCurrentPath, transferToken, transferGroup));
        }

        /// <summary>
        /// Updates the database replica for TWSync. This method is used for updating when local
        /// file system has been modified prior to the synchronization process, so it was possible
        /// to detect changes directly.
        /// </summary>
        /// <param name="qtCurrentPath">Current QTree being iterated recursively</param>
        /// <param name="lpCurrentPath">Local path that corresponds to the current QTree</param>
        /// <param name="isRoot">Flag for iteration after synch root</param>
        /// <param name="fCurrentPath">File system path information that corresponds to the current QTree</param>
        /// <param name="ldbCurrentPath">Database element that corresponds to the current QTree</param>
        /// <param name="parameter">Additional parameters</param>
        /// <param name="lockIsAvailable">if the databave write lock is available</param>
        /// <returns>Return object that indicates if iteration should continue.</returns>
        public IterationResult<bool> BuildActiveChangesTreeRecTWS(IObservedRoot synchronizationRoot, IQuickFSTree qtCurrentPath, IBardLocalPath lpCurrentPath, bool isRoot,
            IFSInfo fCurrentPath, ISynchronizedElement ldbCurrentPath, object parameter, bool lockIsAvailable)
        {
            object[] parameters = (object[])parameter;
            if (!isRoot)
                return new IterationResult<bool>(ContinueInstruction.ContinueSiblings |
                                                 ContinueInstruction.ContinueChildren |
                                                 ContinueInstruction.ContinueAncestor);

            // Filtering.
            
            if (synchronizationRoot.SynchronizationType == SynchronizationType.OneWay && fCurrentPath != null && !synchronizationRoot.FileFilter.Allow(lpCurrentPath, fCurrentPath))
            {
                return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueAncestor);
            }

            // Temporary transfer files are skipped together with their subtree.
            if (lpCurrentPath.GetExtension().EndsWith(IBardLocalPath.TemporaryFileExtension)) return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueAncestor);
            // New paths on disk are registered as WaitingToUpload. Existing ones get the flag only
            // when their dates differ from the database.
            if (fCurrentPath != null)
            {
                if (ldbCurrentPath == null)
                {
                    SynchronizationDatabase.AddToSynchronizationAsNonRoot(lpCurrentPath, fCurrentPath.Status, LastTransferStatus.WaitingToUpload, DateTime.MinValue, null);
                }
                else if (ElementDateConsistencyChecker.ElementIsOutOfDate(ldbCurrentPath, fCurrentPath))
                {
                    SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, ldbCurrentPath.LastTransferStatus.ApplyLTSFlag(LastTransferStatus.WaitingToUpload), null);
                }
            }

            // The remote folder is read only for elements that are local directories.
            if (fCurrentPath != null && fCurrentPath.Status == LocalElementStatus.LocalDirectory)
            {
                // Get RemoteElement.
                var cloudElement = GetRemoteElement(lpCurrentPath);

                if (cloudElement == null)
                {
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);
                }

                // Exists remotely as a file.
                if (!cloudElement.NotExist && !cloudElement.IsFolder)
                {
                    // A remote file has no children to reconcile, so its subtree is skipped.
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueAncestor);
                }

                //Does not exist.
                if (cloudElement.NotExist)
                {
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);
                }

                // If is folder.
                RemoteDirectory cloudFolder = _remoteElementParser.GetRemoteDirectory(cloudElement);

                foreach (RemoteFile remoteFile in cloudFolder.Files)
                {
                    IBardLocalPath subFilePath = lpCurrentPath.Combine(remoteFile.Name);

                    // Damaged remote files are neither added nor flagged. They still count as
                    // present in the name check below, so a local file with the same name is not
                    // marked for deletion.
                    if (remoteFile.IsDamaged)
                    {
                        continue;
                    }

                    // Check SubFiles --------------------------------------------
                    if (SynchronizationDatabase.TryGetElementData(subFilePath, out ISynchronizedElement subFileInfo))
                    {
                        // A revision that differs in either direction triggers a download.
                        if (subFileInfo.Revision != remoteFile.Revision)
                            SynchronizationDatabase.UpdateTransferStatus(subFilePath, subFileInfo.LastTransferStatus.ApplyLTSFlag(LastTransferStatus.WaitingToDownload), null);
                    }
                    else
                    {
                        // Remote files not yet in the database are added as files with the
                        // current time, waiting for verification before download.
                        SynchronizationDatabase.AddToSynchronizationAsNonRoot(subFilePath, LocalElementStatus.LocalFile, LastTransferStatus.WaitingToVerifyForDownload, DateTime.Now, remoteFile.ElementId);
                    }
                }

                // Check SubDirectories --------------------------------------
                foreach (RemoteDirectory remoteDirectory in cloudFolder.SubDirectories)
                {
                    IBardLocalPath subDPath = lpCurrentPath.Combine(remoteDirectory.Name);
                    if (!SynchronizationDatabase.TryGetElementData(subDPath, out ISynchronizedElement subDirectoryInfo))
                    {
                        // Only missing subfolders are added. Existing ones keep their flags.
                        SynchronizationDatabase.AddToSynchronizationAsNonRoot(subDPath, LocalElementStatus.LocalDirectory, LastTransferStatus.WaitingToVerifyForDownload, DateTime.MinValue, remoteDirectory.ElementId);
                    }
                }

                // Check <local files> and mark as Deleted if not found remote.
                var localFilesInfo = SynchronizationDatabase.GetAllFilesData(lpCurrentPath);

                foreach (ISynchronizedFile ldbSubFile in localFilesInfo)
                {
                    IBardLocalPath ldbSubFilePath = lpCurrentPath.Combine(ldbSubFile.Name);

                    // Names are compared exactly. A local file whose name differs only by case
                    // from the remote one is marked for deletion.
                    if (cloudFolder.Files.All(f => f.Name != ldbSubFile.Name))
                    {
                        SynchronizationDatabase.UpdateTransferStatus(ldbSubFilePath, LastTransferStatus.MarkedForDeletion, null);
                    }
                }

                // Check <local directories> and mark as Deleted if not found remote.
                var localDirsInfo = SynchronizationDatabase.GetAllFoldersData(lpCurrentPath);

                foreach (ISynchronizedFolder ldbSubDir in localDirsInfo)
                {
                    var ldbSubDirPath = lpCurrentPath.Combine(ldbSubDir.Name);
                    if (cloudFolder.SubDirectories.All(f => f.Name != ldbSubDir.Name))
                    {
                        // Marking a folder affects only the folder's own row. Its descendants are
                        // flagged when the iteration reaches them.
                        SynchronizationDatabase.UpdateTransferStatus(ldbSubDirPath, LastTransferStatus.MarkedForDeletion, null);
                    }
                }
            }

            return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);
        }

        internal void SynchronizeFromChangesTreeTWS(ObservedRoot synchronizationRoot, IBardLocalPath diskPath, IQuickFSTree qtDiskTree,
            ITransferGroup transferGroup, ITransferToken transferToken, IFileBackupStateMonitor monitor)
        {
            try
            {
                qtDiskTree.IterateChangesTree(synchronizationRoot, diskPath, false, new object[] { transferGroup, transferToken }, transferGroup.SourceConnection, this,
                    SynchronizeFromChangesTreeRecTWS, LoggedUserContext.GetLogger(),monitor);

                SynchronizationDatabase.AddToSynchronizationAsNonRoot(_elementsToAdd, synchronizationRoot.RootNode.LocalPath);
                SynchronizationDatabase.UpdateTransferStatus(_elementsToUpadte);
            }
            finally
            {
                _elementsToAdd.Clear();
                _elementsToUpadte.Clear();

                transferGroup.CheckGroupObsoletion();
            }
        }

        /// <summary>
        /// Performs a synchronization using the changes tree that resulted from an ordinary
        /// observer cycle.
        /// </summary>
        /// <param name="qtCurrentPath">Current QTree being iterated recursively</param>
        /// <param name="lpCurrentPath">Local path that corresponds to the current QTree</param>
        /// <param name="isRoot">Flag for iteration after synch root</param>
        /// <param name="fCurrentPath">File system path information that corresponds to the current QTree</param>
        /// <param name="ldbCurrentPath">Database element that corresponds to the current QTree</param>
        /// <param name="parameter">
        /// Additional parameter, in this case {
        /// [0] Transfer group associated with the uploads,
        /// [1] Transfer token
        /// }
        /// </param>
        /// <param name="lockIsAvailable">if the databave write lock is available</param>
        /// <returns>Return object that indicates if iteration should continue.</returns>
        private IterationResult<bool> SynchronizeFromChangesTreeRecTWS(IObservedRoot synchronizationRoot, IQuickFSTree qtCurrentPath, IBardLocalPath lpCurrentPath, bool isRoot,
            IFSInfo fCurrentPath, ISynchronizedElement ldbCurrentPath, object parameter, bool lockIsAvailable)
        {
            object[] parameters = (object[])parameter;
            var transferGroup = (ITransferGroup)parameters[0];
            var transferToken = (ITransferToken)parameters[1];

            // cancellation
            if (!transferToken.IsValid || !IsStarted) return new IterationResult<bool>(ContinueInstruction.Abort);

            if (!isRoot) return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);

            var changesPath = synchronizationRoot.GlobalChangesTree.Find(lpCurrentPath);
            if (changesPath != null && changesPath.QuickAction == QuickTreeAction.Delete)
                return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);


            // Check/Create
            if (fCurrentPath == null)
            {
                if (ldbCurrentPath == null || qtCurrentPath.QuickAction != QuickTreeAction.Check)
                {
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueAncestor);
                }

                if (ldbCurrentPath is ISynchronizedFolder)
                {
                    var children = SynchronizationDatabase.GetAllElementBelowCached(lpCurrentPath, false);
                    ISynchronizedElement childToUpdtateflags = null;

                    foreach (var child in children.GetLocalPaths())
                    {
                        children.TryGetElementData(child, out childToUpdtateflags);
                        _elementsToUpadte.Add(new NonRootElement(child, childToUpdtateflags.LastTransferStatus.ApplyLTSFlag(LastTransferStatus.ExistsInDB)));
                    }
                }

                _elementsToUpadte.Add(new NonRootElement(lpCurrentPath, ldbCurrentPath.LastTransferStatus.ApplyLTSFlag(LastTransferStatus.ExistsInDB)));
                return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueAncestor);
            }
            else
            {
                if (ldbCurrentPath != null)
                {
                    if (ldbCurrentPath.Status != SynchronizationStatus.Synchronized)
                        return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueAncestor);

                    // Unlike the backup pass, two-way sync treats both Create and Update as
                    // WaitingToUpload on the existing row.
                    if (qtCurrentPath.QuickAction is QuickTreeAction.Create or QuickTreeAction.Update)
                        _elementsToUpadte.Add(new NonRootElement(lpCurrentPath, ldbCurrentPath.LastTransferStatus.ApplyLTSFlag(LastTransferStatus.WaitingToUpload)));

                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);
                }

                // New paths in two-way sync wait for a normal upload, not a recursive one.
                _elementsToAdd.Add(new NonRootElement(lpCurrentPath, fCurrentPath.Status, LastTransferStatus.WaitingToUpload, DateTime.MinValue));
                return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);
            }
        }

        /// <summary>
        /// Performs a synchronization using the changes tree that resulted from an ordinary
        /// observer cycle.
        /// </summary>
        /// <param name="qtCurrentPath">Current QTree being iterated recursively</param>
        /// <param name="lpCurrentPath">Local path that corresponds to the current QTree</param>
        /// <param name="isRoot">Flag for iteration after synch root</param>
        /// <param name="fCurrentPath">File system path information that corresponds to the current QTree</param>
        /// <param name="ldbCurrentPath">Database element that corresponds to the current QTree</param>
        /// <param name="parameter">
        /// Additional parameter, in this case {
        /// [0] Transfer group associated with the uploads,
        /// [1] Transfer token
        /// }
        /// </param>
        /// <param name="lockIsAvailable">if the databave write lock is available</param>
        /// <returns>Return object that indicates if iteration should continue.</returns>
        public IterationResult<bool> SynchronizeNowRecTWS(IObservedRoot synchronizationRoot, IQuickFSTree qtCurrentPath, IBardLocalPath lpCurrentPath, bool isRoot,
            IFSInfo fCurrentPath, ISynchronizedElement ldbCurrentPath, object parameter, bool lockIsAvailable)
        {
            object[] parameters = (object[])parameter;
            var transferGroup = (ITransferGroup)parameters[0];
            var transferToken = (ITransferToken)parameters[1];
            if (!isRoot)
                return new IterationResult<bool>(ContinueInstruction.ContinueSiblings |
                                                 ContinueInstruction.ContinueChildren |
                                                 ContinueInstruction.ContinueAncestor);

            // cancellation
            if (!transferToken.IsValid || !IsStarted) return new IterationResult<bool>(ContinueInstruction.Abort);

            // Check if database element is null and the file system element is not (new file detected)
            if (ldbCurrentPath == null)
                return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueAncestor);

            // WaitingToUpload and WaitingToRecursiveUpload are handled alike, and both take
            // priority over the download flags.
            if (ldbCurrentPath.LastTransferStatus.ContainsLTSFlag(LastTransferStatus.WaitingToUpload) || ldbCurrentPath.LastTransferStatus.ContainsLTSFlag(LastTransferStatus.WaitingToRecursiveUpload))
            {

                if (fCurrentPath == null)
                {
                    // Only WaitingToUpload is removed here. A WaitingToRecursiveUpload flag on a
                    // vanished element stays set.
                    SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, ldbCurrentPath.LastTransferStatus.RemoveLTSFlag(LastTransferStatus.WaitingToUpload), null);
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueAncestor);
                }

                // A date mismatch uploads at once. The hash is only computed for files
                // whose dates match.
                if (ElementDateConsistencyChecker.ElementIsOutOfDate(ldbCurrentPath, fCurrentPath))
                {
                    TransferElement(synchronizationRoot, fCurrentPath, lpCurrentPath, transferToken, transferGroup);
                }
                else
                {
                    // a locked file is compared by its hashsum
                    if (fCurrentPath.Status == LocalElementStatus.LocalFile && ElementIsOutOfDateHard(synchronizationRoot, (ISynchronizedFile)ldbCurrentPath, transferGroup.SourceConnection, transferToken, out string hashsum) != HashSumConsistency.Consistent)
                    {
                        TransferElement(synchronizationRoot, fCurrentPath, lpCurrentPath, transferToken, transferGroup);
                    }
                    else
                    {
                        SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, ldbCurrentPath.LastTransferStatus.RemoveLTSFlag(LastTransferStatus.WaitingToUpload), null);
                    }
                }
            }
            else if (ldbCurrentPath.LastTransferStatus.ContainsLTSFlag(LastTransferStatus.WaitingToDownload) || ldbCurrentPath.LastTransferStatus.ContainsLTSFlag(LastTransferStatus.WaitingToVerifyForDownload))
            {

                // A path already queued for download is not checked again, which avoids a second
                // download task for it.
                if (_tasksManager.ExistsInDownloadQueue(x => x is not null && x.LocalPath == lpCurrentPath))
                {
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings |
                                        ContinueInstruction.ContinueChildren |
                                        ContinueInstruction.ContinueAncestor);
                }

                // Get RemoteElement and check if element exists remotely.
                var cloudElement = GetRemoteElement(lpCurrentPath);

                if (cloudElement == null)
                {
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings |
                                        ContinueInstruction.ContinueChildren |
                                        ContinueInstruction.ContinueAncestor);
                }


                // A remote element that is gone clears both download flags. The local element is
                // not removed here.
                if (cloudElement.NotExist)
                {
                    LastTransferStatus newStatus = ldbCurrentPath.LastTransferStatus.RemoveLTSFlag(LastTransferStatus.WaitingToDownload).RemoveLTSFlag(LastTransferStatus.WaitingToVerifyForDownload);
                    SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, newStatus, null);
                }
                else if (cloudElement.IsFolder)
                {
                    if (fCurrentPath == null)
                    {
                        // The folder is created locally first. Its remote id and its actual local
                        // write time are then stored, so the next date comparison finds it
                        // unchanged.
                        transferGroup.SourceConnection.CreateFolder(lpCurrentPath);

                        SynchronizationDatabase.UpdateDatabaseId(lpCurrentPath, cloudElement.ElementId);
                        SynchronizationDatabase.UpdateModificationDate(lpCurrentPath, transferGroup.SourceConnection.GetLastWriteTime(lpCurrentPath));
                    }
                    LastTransferStatus newStatus = ldbCurrentPath.LastTransferStatus.RemoveLTSFlag(LastTransferStatus.WaitingToDownload).RemoveLTSFlag(LastTransferStatus.WaitingToVerifyForDownload);
                    SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, newStatus, null);
                    SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, newStatus, null);

                }
                else if (!cloudElement.IsFolder)
                {
                    // The remote id is stored when the file is missing locally, so the download
                    // that follows targets the right remote element.
                    if (fCurrentPath == null)
                    {
                        SynchronizationDatabase.UpdateDatabaseId(lpCurrentPath, cloudElement.ElementId);
                    }
                    // Compare revision.
                    if (ldbCurrentPath.Revision != cloudElement.Revision)
                    {
                        // If fCurrentPath is null, it means that the file was not presented in the last Fs-Catalog, because of
                        // being deleted/moved from its original location recently (from the last observer cycle). In that
                        // case, it is necessary to try downloading the file, because, otherwise, the file available in the backend
                        // will be unobserved.
                        RemoteElementInformation information = new RemoteElementInformation
                        {
                            Encryption = cloudElement.Encrypted ? EncryptionType.Aes256 : EncryptionType.NoEncryption,
                            RemoteId = cloudElement.ElementId,
                            RemoteStatus = RemoteElementType.File,
                            Revision = cloudElement.Revision,
                            Size = cloudElement.Size,
                            LocalModificationDate = cloudElement.ModDate,
                            Attributes = System.IO.FileAttributes.Archive,
                            Name = cloudElement.Name
                        };
                        UpdateElement(synchronizationRoot, fCurrentPath, lpCurrentPath, information, transferToken, transferGroup);
                    }
                    else
                    {
                        LastTransferStatus newStatus = ldbCurrentPath.LastTransferStatus.RemoveLTSFlag(LastTransferStatus.WaitingToDownload).RemoveLTSFlag(LastTransferStatus.WaitingToVerifyForDownload);
                        SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, newStatus, null);
                    }
                }
            }
            else if (ldbCurrentPath.LastTransferStatus.ContainsLTSFlag(LastTransferStatus.ExistsInDB))
            {
                // ExistsInDB with the file still on disk means nothing to do. A file that is gone
                // locally is deleted remotely and then from the database.
                if (fCurrentPath != null)
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);

                // Folders with ExistsInDB are handled after their children, in
                // SynchronizeNowPostRecTWS.
                if (ldbCurrentPath is ISynchronizedFolder)
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);

                try
                {
                    // Get RemoteElement and check if element exists remotely.
                    var cloudElement = GetRemoteElement(lpCurrentPath);

                    if (cloudElement == null)
                    {
                        return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);
                    }

                    // The remote removal is tried up to 5 times, and the element is re-queried
                    // after each try; the loop ends as soon as the backend reports NotExist. The
                    // local row is deleted after the loop whether or not the fifth query still
                    // found the element.
                    for (int i = 0; i < 5; i++)
                    {
                        _publicApiClient.RemoveElement(new List<long> { cloudElement.ElementId });
                        cloudElement = GetRemoteElement(lpCurrentPath);
                        if (cloudElement.NotExist)
                        {
                            break;
                        }
                    }

                    SynchronizationDatabase.DeleteElement(lpCurrentPath);
                }
                catch (FileNotFoundOnStorageException)
                {
                    // A file that is already missing on storage still has its database row
                    // removed.
                    SynchronizationDatabase.DeleteElement(lpCurrentPath);
                }
                catch (Exception e)
                {
                    _logger.Error(e);
                }
            }
            else if (ldbCurrentPath.LastTransferStatus.ContainsLTSFlag(LastTransferStatus.MarkedForDeletion))
            {
                // no need add the folder to the delete procces because it have the flag upperfolder
                if (ldbCurrentPath is ISynchronizedFolder)
                {
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);
                }

                // Get RemoteElement and check if element exists remotely.
                var cloudElement = GetRemoteElement(lpCurrentPath);

                if (cloudElement == null)
                {
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);

                }

                // A file that still exists remotely under the same name is kept, and only the
                // deletion mark is cleared.
                if (!cloudElement.NotExist && !cloudElement.IsFolder && cloudElement.Name == ldbCurrentPath.Name)
                {
                    SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, ldbCurrentPath.LastTransferStatus.RemoveLTSFlag(LastTransferStatus.MarkedForDeletion), null);
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);
                }

                // A remote folder with the same name is left untouched, and the mark stays for a
                // later pass.
                if (!cloudElement.NotExist && cloudElement.Name == ldbCurrentPath.Name)
                {
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);
                }

                try
                {
                    // The local file is deleted before its row. If either step fails, the row and
                    // its flag are kept, so the next pass tries again.
                    if (fCurrentPath != null) transferGroup.SourceConnection.Delete(lpCurrentPath);
                    SynchronizationDatabase.DeleteElement(lpCurrentPath);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // Without flags, only files missing locally are checked, and they are removed from
                // the database once the backend reports them as gone.
                if (ldbCurrentPath is ISynchronizedFolder)
                {
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);
                }

                if (fCurrentPath != null)
                {
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);
                }

                // Get RemoteElement and check if element exists remotely.
                var cloudElement = GetRemoteElement(lpCurrentPath);

                if (cloudElement == null)
                {
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);
                }

                if (cloudElement.NotExist)
                {
                    SynchronizationDatabase.DeleteElement(lpCurrentPath);
                }
            }
            return new IterationResult<bool>(ContinueInstruction.ContinueSiblings |
                                                 ContinueInstruction.ContinueChildren |
                                                 ContinueInstruction.ContinueAncestor);
        }

        /// <summary>
        /// Runs after a folder's children, so deletions decide on the folder only once its contents
        /// are settled.
        /// </summary>
        public IterationResult<bool> SynchronizeNowPostRecTWS(IObservedRoot synchronizationRoot, IQuickFSTree qtCurrentPath, IBardLocalPath lpCurrentPath, bool isRoot,
            IFSInfo fCurrentPath, ISynchronizedElement ldbCurrentPath, object parameter, IterationResult<bool> childResult)
        {
            object[] parameters = (object[])parameter;
            var transferGroup = (ITransferGroup)parameters[0];
            var transferToken = (ITransferToken)parameters[1];
            
            //Check file
            if (ldbCurrentPath is ISynchronizedFile) return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueAncestor);
            if (ldbCurrentPath == null) return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);

            // delete site-only directories whose remote counterparts have been deleted
            if (ldbCurrentPath.LastTransferStatus.ContainsLTSFlag(LastTransferStatus.WaitingToVerifyForDownload) || ldbCurrentPath.LastTransferStatus.ContainsLTSFlag(LastTransferStatus.WaitingToUpload)
                || ldbCurrentPath.LastTransferStatus.ContainsLTSFlag(LastTransferStatus.WaitingToDownload))
            {
                // do nothing
            }
            else if (ldbCurrentPath.LastTransferStatus.ContainsLTSFlag(LastTransferStatus.ExistsInDB))
            {
                // A folder still on disk simply loses its ExistsInDB flag.
                if (fCurrentPath != null)
                {
                    SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, ldbCurrentPath.LastTransferStatus.RemoveLTSFlag(LastTransferStatus.ExistsInDB), null);
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueAncestor);
                }
                else  // destination directory is removed first
                {
                    var cloudElement = GetRemoteElement(lpCurrentPath);
                    if (cloudElement == null) return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);

                    if (cloudElement.NotExist)
                    {
                        SynchronizationDatabase.DeleteElement(lpCurrentPath);
                    }
                    else if (cloudElement.IsFolder)
                    {
                        var cloudFolder = _remoteElementParser.GetRemoteDirectory(cloudElement);

                        // if remote folder is not empty
                        if (cloudFolder.Files.Count != 0 || cloudFolder.SubDirectories.Count != 0)
                        {
                            SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, ldbCurrentPath.LastTransferStatus.RemoveLTSFlag(LastTransferStatus.ExistsInDB).ApplyLTSFlag(LastTransferStatus.WaitingToUpload), null);
                            return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueAncestor);
                        }

                        //removed from the cloud
                        //try delete
                        try
                        {
                            // Same bounded removal as for files: at most 5 removal calls, stopping
                            // once the backend reports the folder as NotExist. The database row is
                            // then removed.
                            for (int i = 0; i < 5; i++)
                            {
                                _publicApiClient.RemoveElement(new List<long> { cloudElement.ElementId });
                                cloudElement = GetRemoteElement(lpCurrentPath);
                                if (cloudElement.NotExist)
                                {
                                    break;
                                }
                            }

                            SynchronizationDatabase.DeleteElement(lpCurrentPath);
                        }  catch (FileNotFoundOnStorageException)
                        {
                            SynchronizationDatabase.DeleteElement(lpCurrentPath);
                        }
                        catch (Exception)
                        {
                            // this can happen sometimes because folder is shared with other users
                            SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, ldbCurrentPath.LastTransferStatus.RemoveLTSFlag(LastTransferStatus.ExistsInDB).ApplyLTSFlag(LastTransferStatus.WaitingToDownload), null);
                        }
                    }
                }
            }
            else if (ldbCurrentPath.LastTransferStatus.ContainsLTSFlag(LastTransferStatus.MarkedForDeletion))
            {
                // A marked folder already missing locally only has its mark cleared.
                if (fCurrentPath == null)
                {
                    SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, ldbCurrentPath.LastTransferStatus.RemoveLTSFlag(LastTransferStatus.MarkedForDeletion), null);
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueAncestor);
                }
                else
                {
                    // destination directory is removed first
                    var cloudElement = GetRemoteElement(lpCurrentPath);
                    if (cloudElement == null) return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);

                    // A remote folder with the same name means the folder still exists remotely,
                    // so the local copy is kept.
                    if (!cloudElement.NotExist && cloudElement.IsFolder && cloudElement.Name == ldbCurrentPath.Name)
                    {
                        SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, ldbCurrentPath.LastTransferStatus.RemoveLTSFlag(LastTransferStatus.MarkedForDeletion), null);
                        return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueAncestor);
                    }
                    else if (!cloudElement.NotExist && cloudElement.Name == ldbCurrentPath.Name)
                    {
                        //do nothing
                        return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);
                    }
                    else
                    {
                        //the local directory still has content, so it is kept
                        if (transferGroup.SourceConnection.GetDirectories(lpCurrentPath).Length != 0 || transferGroup.SourceConnection.GetFiles(lpCurrentPath).Length != 0)
                        {
                            SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, ldbCurrentPath
                                .LastTransferStatus.RemoveLTSFlag(LastTransferStatus.MarkedForDeletion).ApplyLTSFlag(LastTransferStatus.WaitingToUpload), null);
                            return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueAncestor);
                        }
                        try
                        {
                            transferGroup.SourceConnection.Delete(lpCurrentPath);
                            SynchronizationDatabase.DeleteElement(lpCurrentPath);
                        }
                        catch (Exception)
                        {
                            // A failed local delete keeps the folder and flags it for upload.
                            SynchronizationDatabase.UpdateTransferStatus(lpCurrentPath, ldbCurrentPath.LastTransferStatus.RemoveLTSFlag(LastTransferStatus.MarkedForDeletion).ApplyLTSFlag(LastTransferStatus.WaitingToUpload), null);
                        }
                    }
                }


            }
            return new IterationResult<bool>(ContinueInstruction.ContinueSiblings |
                                             ContinueInstruction.ContinueChildren |
                                             ContinueInstruction.ContinueAncestor);
        }
        #endregion



        /// <summary>
        /// Synchronizes a return tree resulting from a directory update. This method is used
        /// after a directory has been modified by the TWS when confirming a transfer.
        /// </summary>
        /// <param name="changesTree">Return tree resulting from directory update.</param>
        /// <param name="lpDiscPath">Path of the disk directory the return tree is from.</param>
        /// <param name="observedRoot">Observed root that founds the path.</param>
        /// <param name="transferGroup">Transfer group to which this process belongs.</param>
        /// <param name="transferToken">Token to eventually cancel the operation.</param>
        /// <param name="revisions">Revisions calculated from the disk to the root folder.</param>
        /// <param name="monitor">Monitor of the backup state.</param>
        public void SynchronizeFromUpdateChangesTree(IQuickFSTree changesTree, IBardLocalPath lpDiscPath, ObservedRoot observedRoot,
            ITransferGroup transferGroup, ITransferToken transferToken, IDictionary<long, FileRevision> revisions,
            IFileBackupStateMonitor monitor)
        {
            try
            {
                changesTree.IterateChangesTree(observedRoot, lpDiscPath, false, new object[] { transferGroup, transferToken }, transferGroup.SourceConnection, this,
                    SynchronizeFromUpdateChangesTreeRec, LoggedUserContext.GetLogger(), monitor);

                SynchronizationDatabase.AddToSynchronizationAsNonRoot(_elementsToAdd, observedRoot.RootNode.LocalPath);
                SynchronizationDatabase.UpdateTransferStatus(_elementsToUpadte);
            }
            finally
            {
                // The lists are cleared in finally, as in the other batch passes. This pass does
                // not check group obsoletion.
                _elementsToAdd.Clear();
                _elementsToUpadte.Clear();
            }

        }

        public IterationResult<bool> SynchronizeFromUpdateChangesTreeRec(IObservedRoot synchronizationRoot, IQuickFSTree qtCurrentPath, IBardLocalPath lpCurrentPath, bool isRoot,
            IFSInfo fCurrentPath, ISynchronizedElement ldbCurrentPath, object parameter, bool lockIsAvaialable)
        {
            // Get path parameters.
            object[] parameters = (object[])parameter;
            var transferGroup = (ITransferGroup)parameters[0];
            var transferToken = (ITransferToken)parameters[1];

            if (!isRoot)
                return new IterationResult<bool>(ContinueInstruction.ContinueSiblings |
                                                 ContinueInstruction.ContinueChildren |
                                                 ContinueInstruction.ContinueAncestor);
            
            // cancellation
            if (!transferToken.IsValid || !IsStarted) return new IterationResult<bool>(ContinueInstruction.Abort);

            // Filtering.
            if (synchronizationRoot.SynchronizationType == SynchronizationType.OneWay && fCurrentPath != null && !synchronizationRoot.FileFilter.Allow(lpCurrentPath, fCurrentPath))
            {
                return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueAncestor);
            }

            // Check changes.
            if (qtCurrentPath.QuickAction == QuickTreeAction.Modified || qtCurrentPath.QuickAction == QuickTreeAction.Added)
            {
                var cloudElement = GetRemoteElement(lpCurrentPath);

                if (cloudElement == null)
                {
                    // Without a remote id for a changed path, the profile sync path is flagged for
                    // an active synchronization.
                    SynchronizationDatabase.UpdateActiveSyncFlag(IBardLocalPath.Wrap(LoggedUserContext.ProfileSyncPath, LoggedUserContext.GetLogger()), true);
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings |
                                            ContinueInstruction.ContinueChildren |
                                            ContinueInstruction.ContinueAncestor);
                }

                //check if not exist
                if (cloudElement.NotExist)
                {
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);
                }

                // the remote element is a folder
                if (cloudElement.IsFolder)
                {
                    // A remote folder is registered with its whole remote subfolder structure
                    // through CreateStructureLocally.
                    CreateStructureLocally(cloudElement.ElementId, lpCurrentPath, transferGroup.SourceConnection, synchronizationRoot.RootNode);
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);
                }

                if (ldbCurrentPath == null)
                {
                    // A new entry is added as a file with a MinValue date. Modified paths wait for
                    // download, while Added paths wait for verification first.
                    _elementsToAdd.Add(new NonRootElement(lpCurrentPath, LocalElementStatus.LocalFile,
                        qtCurrentPath.QuickAction == QuickTreeAction.Modified ? LastTransferStatus.WaitingToDownload : LastTransferStatus.WaitingToVerifyForDownload,
                        DateTime.MinValue));
                }
                else
                {
                    _elementsToUpadte.Add(new NonRootElement(lpCurrentPath, ldbCurrentPath.LastTransferStatus.ApplyLTSFlag(LastTransferStatus.WaitingToDownload)));
                }

                return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);
            }
            else if (qtCurrentPath.QuickAction == QuickTreeAction.Removed)
            {
                if (ldbCurrentPath == null)
                    return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);

                // A removed folder marks all of its cached descendants for deletion, so its
                // children are not iterated.
                if (ldbCurrentPath is ISynchronizedFolder)
                {
                    var children = SynchronizationDatabase.GetAllElementBelowCached(lpCurrentPath, false);
                    ISynchronizedElement childToUpdtateflags = null;

                    foreach (var child in children.GetLocalPaths())
                    {
                        children.TryGetElementData(child, out childToUpdtateflags);
                        _elementsToUpadte.Add(new NonRootElement(child, childToUpdtateflags.LastTransferStatus.ApplyLTSFlag(LastTransferStatus.MarkedForDeletion)));
                    }
                }

                _elementsToUpadte.Add(new NonRootElement(lpCurrentPath, ldbCurrentPath.LastTransferStatus.ApplyLTSFlag(LastTransferStatus.MarkedForDeletion)));
                return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueAncestor);
            }

            return new IterationResult<bool>(ContinueInstruction.ContinueSiblings | ContinueInstruction.ContinueChildren | ContinueInstruction.ContinueAncestor);
        }

        /// <summary>
        /// The local path of a request's recovery record and the transfer group it was bound to;
        /// Guid.Empty when it was saved unbound.
        /// </summary>
        public static void GetFromRecoveryInfo(CoreStructure.CrashRecovery.ICrashRecoveryInfo info,
            out IBardLocalPath localPath, out Guid transferGroupId)
        {
            localPath = (info as CoreStructure.TransferTasksManagement.TransferTaskRestore.ITransferTaskRecoveryInfo)?.LocalPath;
            transferGroupId = (info as CoreStructure.TransferTasksManagement.TransferTaskRestore.IUploadTransferTaskRecoveryInfo)?.TransferGroup ?? Guid.Empty;
        }
    }
}
