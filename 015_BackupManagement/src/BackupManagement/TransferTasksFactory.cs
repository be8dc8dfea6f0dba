/*
 * Builds commit, upload and update transfer tasks from services injected in the constructor. It
 * also needs a synchronization manager, which only Initialize supplies. CreateCommitTask and
 * CreateUpdateTask pass on whatever manager is held at call time, which is null if Initialize has
 * not run. Commit and update tasks are attached to their transfer group before they are returned.
 * Upload tasks are attached only when a caller later passes them to
 * HookUpTransferGroupToUploadTask. Attaching adds the task to the group and subscribes to its
 * Disposed and Updated events, so finished or refused tasks are removed from the group and from
 * the manager's list.
 */
using System;
using CoreStructure.RemoteCommunication;
using GarraNia.Paths;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.TransferTasksManagement;
using BackupManagement.TransferTasks;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement;

using CoreStructure.HighLevel;
using TransferGroupsComponents;
using BaseStructures;
using Helpers;
using Communication.PublicApi;

namespace BackupManagement
{
    public class TransferTasksFactory : ITransferTasksFactory
    {
        private readonly ISimplifiedUserQueriesFacade _fileSystem;
        private readonly IInternetConnectionChronServant _retryManager;
        private readonly ISynchronizationDatabase _database;
        private readonly ISynchronizationDatabaseHandlesManager _handles;
        private readonly IActionsAbstractFactory _actionsFactory;
        private readonly IUploadTasksStatistics _statistics;
        /// <summary>
        /// This field is set by Initialize, not by the constructor, so it is not readonly.
        /// </summary>
        private ISynchronizationManager _synchronizationManager;
        private ILoggedUserContext _userContext;
        private readonly PublicApiClient _publicApiClient;
        private readonly ITransferTasksManager _transferTasksManager;

        public TransferTasksFactory(ISimplifiedUserQueriesFacade fileSystem, IInternetConnectionChronServant retryManager, ISynchronizationDatabase database, 
                                    ISynchronizationDatabaseHandlesManager handlesManager, IActionsAbstractFactory actionsFactory,
                                    IUploadTasksStatistics transferTaskManagerStatistics, ILoggedUserContext context, PublicApiClient publicApiClient, ITransferTasksManager transferTasksManager)
        {
            _fileSystem = fileSystem;
            _retryManager = retryManager;
            _database = database;
            _handles = handlesManager;
            _actionsFactory = actionsFactory;
            _statistics = transferTaskManagerStatistics;
            _userContext = context;
            _publicApiClient = publicApiClient;
            _transferTasksManager = transferTasksManager;
        }

        public void Initialize(ISynchronizationManager synchronizationManager)
        {
            _synchronizationManager = synchronizationManager;
        }

        public CoreStructure.TransferTasksManagement.IUploadTransferTask CreateCommitTask(IBardLocalPath localPath, IFSInfo localElement, IBardVisualRemotePath targetRemotePathBase, string remoteName, TransferAction transferAction, AddItemEffect addItemEffect, IUploadOverwriteDecisionProvider uploadOverwriteDecisionProvider, RemoteFileDescription remoteFileDescription, bool forceVSS, ITransferToken token, int trialNumber, ITransferGroup transferGroup, TransferType transferType)
        {
            // Each task gets its own logger from the user context when it is created.
            CommitTransferTask task = new CommitTransferTask(localElement, transferAction, uploadOverwriteDecisionProvider, _retryManager,
                            _fileSystem, _database, _handles, token, trialNumber, remoteFileDescription, forceVSS, transferGroup,
                            _statistics, _userContext, _actionsFactory, _synchronizationManager, transferType, _userContext.GetLogger(), _publicApiClient);

            // The task is attached before it is returned, so the group already holds it when the
            // caller queues it.
            HookUpTransferGroup(transferGroup, task);
            return task;
        }


        public IUploadTransferTask CreateUploadTask(IBardLocalPath localPath, IFSInfo localElement, string remoteName, TransferAction transferAction, AddItemEffect addItemEffect, IUploadOverwriteDecisionProvider uploadOverwriteDecisionProvider, RemoteFileDescription remoteFileDescription, bool forceVSS, ITransferToken token, int trialNumber, ITransferGroup transferGroup, DateTime originalCreationTime, TransferType transferType)
        {
            // The connection comes from transferGroup.SourceConnection, so transferGroup must be
            // non-null here. Unlike the other two creators, this one leaves the task unattached to
            // its group.
            UploadTransferTask task = new OverwriteOnSecondUploadTryWhenFileHasNoRemoteIdUploadTransferTask(localElement, transferAction, uploadOverwriteDecisionProvider, _retryManager, _fileSystem, _database, _handles,
                            token, trialNumber, remoteFileDescription, forceVSS, _actionsFactory, transferGroup, originalCreationTime, transferGroup.SourceConnection, _statistics, _userContext,
                            transferType, _userContext.GetLogger(), _publicApiClient);

            return task;
        }
        
        public void HookUpTransferGroupToUploadTask(ITransferGroup transferGroup, IUploadTransferTask uploadTransferTask)
        {
            // Only RsyncTransferTask instances are attached. Any other IUploadTransferTask, or
            // null, makes the method return without doing anything.
            if (!(uploadTransferTask is RsyncTransferTask taskCreated)) return;
            HookUpTransferGroup(transferGroup, taskCreated);
        }

        private void HookUpTransferGroup(ITransferGroup transferGroup, RsyncTransferTask taskCreated)
        {
            // The task joins the group before the handlers subscribe, so the removal handlers
            // below always refer to a task the group has already received.
            transferGroup.AddTransferTask(taskCreated);
            // The lambdas capture the group and the task, so the task's event lists keep the group
            // reachable for as long as the task is alive.
            taskCreated.Disposed += (object a, TransferTaskDisposedEventArgs c) => { transferGroup.DeleteTransferTask(taskCreated.Id); };
            taskCreated.Updated += (object sender, TransferTaskUpdatedEventArgs args) =>
            {
                // Left or Rejected tasks are dropped from both the group and the manager's task
                // list; other status changes leave them in place.
                if ((args.Task.QueueStatus == QueueStatus.Left || args.Task.QueueStatus == QueueStatus.Rejected))
                {
                    // The group removes the task by Id, while the manager's list removes it by the
                    // task object, which is matched under the Action, Direction and LocalPath
                    // equality.
                    transferGroup.DeleteTransferTask(taskCreated.Id);
                    _transferTasksManager.TasksList.Delete(args.Task);
                }
            };
        }



        /// <summary>
        /// The action is passed through unchanged, but UpdateTransferTask always reports Download,
        /// so AddToQueue sends it to the download session.
        /// </summary>
        public IDownloadTransferTask CreateUpdateTask(IBardLocalPath localTargetPath, RemoteElementInformation remoteElement, ISynchronizationRoot synchronizationRoot, ITransferGroup transferGroup, 
            IDownloadOverwriteDecisionProvider downloadOverwriteDecisionProvider, TransferAction action, int trialNumber)
        {
            UpdateTransferTask task = new UpdateTransferTask(localTargetPath, remoteElement, synchronizationRoot, downloadOverwriteDecisionProvider, _fileSystem,
                _retryManager, _handles, transferGroup, action, trialNumber, _statistics, _userContext, _database, _actionsFactory, _synchronizationManager, _userContext.GetLogger());

            HookUpTransferGroup(transferGroup, task);

            return task;
        }
    }
}
