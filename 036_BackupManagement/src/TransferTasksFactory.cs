/*
 * Builds upload, commit, plain download, previous-version download and update transfer tasks. Each
 * task receives the shared services from the constructor plus a logger fetched from the user
 * context at creation time. Commit, upload and update tasks are also added to their transfer
 * group, and are taken out again when they are disposed or their queue status becomes invalid or
 * removed. The synchronization manager comes later through Initialize, so commit and update tasks
 * created before that call get null for it.
 */
using BackupManagement.TransferTasks;
using BaseStructures;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.TransferTasksManagement;
using Helpers;
using GarraNia.Paths;
using System;
using TransferGroupsComponents;

namespace BackupManagement
{
    public class TransferTasksFactory: ITransferTasksFactory
    {
        private readonly ISimplifiedUserQueriesFacade _fileSystem;
        private readonly IInternetConnectionChronServant _retryManager;
        private readonly ISynchronizationDatabase _database;
        private readonly ISynchronizationDatabaseHandlesManager _handles;
        private readonly IActionsAbstractFactory _actionsFactory;
        private readonly IUploadTasksStatistics _statistics;
        /// <summary>
        /// Not readonly because Initialize assigns it after construction. Only commit and update
        /// tasks receive it.
        /// </summary>
        private ISynchronizationManager _synchronizationManager;
        /// <summary>
        /// GetLogger is called on it for every task created, so each task gets whatever logger the
        /// context returns at that moment.
        /// </summary>
        private ILoggedUserContext _userContext;

        public TransferTasksFactory(
            ISimplifiedUserQueriesFacade fileSystem,
            IInternetConnectionChronServant retryManager,
            ISynchronizationDatabase database,
            ISynchronizationDatabaseHandlesManager handlesManager,
            IActionsAbstractFactory actionsFactory,
            IUploadTasksStatistics transferTaskManagerStatistics,
            ILoggedUserContext context)
        {
            _fileSystem = fileSystem;
            _retryManager = retryManager;
            _database = database;
            _handles = handlesManager;
            _actionsFactory = actionsFactory;
            _statistics = transferTaskManagerStatistics;
            _userContext = context;
        }

        /// <summary>
        /// Can be called again to replace the manager. Tasks created earlier keep the value they
        /// were constructed with.
        /// </summary>
        public void Initialize(ISynchronizationManager synchronizationManager)
        {
            _synchronizationManager = synchronizationManager;
        }

        /// <summary>
        /// The commit task targets the given remote base path and name and receives the
        /// synchronization manager. It is registered with transferGroup before being returned, so
        /// transferGroup must be non-null.
        /// </summary>
        public IUploadTransferTask CreateCommitTask(
            IBardLocalPath localPath,
            IFSInfo localElement,
            IBardVisualRemotePath targetRemotePathBase,
            string remoteName,
            TransferAction transferAction,
            AddItemEffect addItemEffect,
            IUploadOverwriteDecisionProvider uploadOverwriteDecisionProvider,
            RemoteFileDescription remoteFileDescription,
            bool forceVSS,
            ITransferToken token,
            int trialNumber,
            ITransferGroup transferGroup,
            TransferType transferType)
        {
            var task = new CommitTransferTask(localElement, targetRemotePathBase, remoteName, transferAction, uploadOverwriteDecisionProvider, _retryManager,
                _fileSystem, _database, _handles, token, trialNumber, remoteFileDescription, forceVSS, transferGroup, _statistics, _userContext, _actionsFactory,  
                _synchronizationManager, transferType, _userContext.GetLogger());

            HookUpTransferGroup(transferGroup, task);
            return task;
        }

        /// <summary>
        /// The upload task takes its source connection from transferGroup.SourceConnection, so a
        /// null group fails before the task is even built. It is given no synchronization manager.
        /// </summary>
        public IUploadTransferTask CreateUploadTask(
            IBardLocalPath localPath,
            IFSInfo localElement,
            string remoteName,
            TransferAction transferAction,
            AddItemEffect addItemEffect,
            IUploadOverwriteDecisionProvider uploadOverwriteDecisionProvider,
            RemoteFileDescription remoteFileDescription,
            bool forceVSS,
            ITransferToken token,
            int trialNumber,
            ITransferGroup transferGroup,
            DateTime originalCreationTime,
            TransferType transferType)
        {
            var task = new UploadTransferTask(localElement, remoteName, transferAction, uploadOverwriteDecisionProvider, _retryManager,
                                              _fileSystem, _database, _handles, token, trialNumber,
                                              remoteFileDescription, forceVSS, _actionsFactory, transferGroup, originalCreationTime, transferGroup.SourceConnection,
                                              _statistics, _userContext, transferType, _userContext.GetLogger());
            HookUpTransferGroup(transferGroup, task);
            return task;
        }

        /// <summary>
        /// Adds the task to the group and subscribes two handlers that both remove it by id. A task
        /// that is first invalidated and later disposed can therefore request removal twice.
        /// </summary>
        private void HookUpTransferGroup(ITransferGroup transferGroup, RsyncTransferTask taskCreated)
        {
            transferGroup.AddTransferTask(taskCreated);
            // The lambdas capture the group and the task, so the task's event handlers keep the
            // group referenced for as long as the task lives.
            taskCreated.Disposed += (sender, args) => { transferGroup.DeleteTransferTask(taskCreated.Id); };
            taskCreated.Updated += (sender, args) =>
            {
                // The status is read from the event's task, but removal uses the id of the task
                // that was hooked. Statuses other than Invalid and Removed leave the group
                // unchanged.
                if (args.Task.QueueStatus == QueueStatus.Invalid || args.Task.QueueStatus == QueueStatus.Removed)
                {
                    transferGroup.DeleteTransferTask(taskCreated.Id);
                }
            };
        }

        /// <summary>
        /// The action is fixed to Download. This task gets no transfer group, database or
        /// synchronization manager and is returned without being hooked to a group.
        /// </summary>
        public IDownloadTransferTask CreateDownloadPreviousVersionTask(IRemoteFileVersionData versionData,
                                                                       RemoteElementInformation remoteElement,
                                                                       IBardLocalPath localTargetPath,
                                                                       IDownloadOverwriteDecisionProvider downloadOverwriteDecisionProvider,
                                                                       int trialNumber)
        {
            return new DownloadPreviousVersionTransferTask(versionData, remoteElement, localTargetPath, _fileSystem, downloadOverwriteDecisionProvider,
                                                            _retryManager, _handles, trialNumber, TransferAction.Download, _actionsFactory, _statistics,
                                                            _userContext, _userContext.GetLogger());
        }

        /// <summary>
        /// Unlike the previous-version task, the caller chooses the action here. The task is not
        /// registered with any transfer group.
        /// </summary>
        public IDownloadTransferTask CreateDownloadTask(
            RemoteElementInformation remoteElement, 
            IBardLocalPath localTargetPath, 
            IDownloadOverwriteDecisionProvider downloadOverwriteDecisionProvider,
            TransferAction action,
            int trialNumber)
        {
            return new DownloadTransferTask(remoteElement, localTargetPath, downloadOverwriteDecisionProvider, _fileSystem, _retryManager,
                _handles, action, trialNumber,  _actionsFactory, _statistics, _userContext, _userContext.GetLogger());
        }

        /// <summary>
        /// The only download-side task that receives the database, the synchronization manager and
        /// a transfer group. It is hooked to that group, so transferGroup must be non-null.
        /// </summary>
        public IDownloadTransferTask CreateUpdateTask(
            IBardLocalPath localTargetPath, 
            RemoteElementInformation remoteElement, 
            ISynchronizationRoot synchronizationRoot,ITransferGroup transferGroup,
            IDownloadOverwriteDecisionProvider downloadOverwriteDecisionProvider, 
            TransferAction action,
            int trialNumber)
        {
            var task = new UpdateTransferTask(localTargetPath, remoteElement,synchronizationRoot,downloadOverwriteDecisionProvider, _fileSystem,
                                              _retryManager, _handles, transferGroup, action, trialNumber, _statistics, _userContext, _database, _actionsFactory,
                                              _synchronizationManager, _userContext.GetLogger());
            HookUpTransferGroup(transferGroup, task);
            return task;
        }
    }
}
