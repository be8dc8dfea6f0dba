/*
 * Uploads a local element through actions built by the injected factory: either a new element
 * under a parent database id or an overwrite of an existing remote id. Both actions take the local
 * last write time, the attributes packed into a byte and the MIME type from the source connection.
 * They also take a working copy obtained with the transfer token and the original creation time.
 * Recovery info is not supported. Removing the task from the queue also removes it from its
 * transfer group.
 */
using System;
using BackupManagement.TransferTasks.TransferProblemsSolving;
using CoreStructure.CrashRecovery;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Actions.Upload;
using CoreStructure.TransferTasksManagement;
using Helpers;
using NLog;
using RsyncCommunication.Exceptions;
using TransferGroupsComponents;

namespace BackupManagement.TransferTasks
{
    internal class UploadTransferTask : BaseUploadTransferTask {
        readonly IActionsAbstractFactory _actionsFactory;
        /// <summary>
        /// Passed to ObtainWorkingCopy for both new and overwrite actions.
        /// </summary>
        private DateTime _originalCreationTime;
        private ISourceConnection _sourceConnection;

        public DateTime OriginalCreationTime => _originalCreationTime;

        public UploadTransferTask(IFSInfo localElement, string remoteName, TransferAction transferAction, IUploadOverwriteDecisionProvider uploadOverwriteDecisionProvider, IInternetConnectionChronServant retryManager,
            ISimplifiedUserQueriesFacade queriesManager, ISynchronizationDatabase synchronizationDatabase, ISynchronizationDatabaseHandlesManager synchDbHandlesManager,
            ITransferToken token, int trialNumber, RemoteFileDescription remoteFileDescription, bool forceVSS, IActionsAbstractFactory actionsFactory, ITransferGroup transferGroup,
            DateTime originalCreationTime, ISourceConnection sourceConnection, IUploadTasksStatistics statistics, ILoggedUserContext context, TransferType transferType, NLog.ILogger logger)
              : base(localElement, transferAction, uploadOverwriteDecisionProvider, retryManager, queriesManager, synchronizationDatabase, synchDbHandlesManager, token, trialNumber,
                  remoteFileDescription, forceVSS, transferGroup, statistics, context, transferType, logger) {
            _actionsFactory = actionsFactory;
            _originalCreationTime = originalCreationTime;
            _sourceConnection = sourceConnection;
        }

        /// <summary>
        /// The new element is named after LocalPath's file name.
        /// </summary>
        protected override IUploadRemoteAction CreateAddNewElementUploadAction(long parentDatabaseId, IFSInfo info, bool isFolder) =>
            _actionsFactory.CreateAddRegularFileRemoteAction(parentDatabaseId, LocalPath.GetFileName(),
            info.LastWriteTime, (byte)info.Attributes.FileAttributesToSbyte(),
            isFolder, _sourceConnection.GetMimeType(LocalPath), ObtainWorkingCopy(isFolder, LocalPath, Token, _sourceConnection, _originalCreationTime), RemoteFileDescription);

        protected override IUploadRemoteAction CreateOverwriteUploadAction(long remoteId, IFSInfo info, bool isFolder) =>
            _actionsFactory.CreateOverwriteFileRemoteAction(remoteId, info.LastWriteTime, (byte)info.Attributes.FileAttributesToSbyte(), isFolder,
            _sourceConnection.GetMimeType(LocalPath), ObtainWorkingCopy(isFolder, LocalPath, Token, _sourceConnection, _originalCreationTime),
                     RemoteFileDescription);

        #region CrashRecovery

        /// <summary>
        /// This task has no recovery data, so this call always throws.
        /// </summary>
        public override ICrashRecoveryInfo CreateNewRecoveryInfo() {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// After the base handling, TransferOmitted is logged only when the task ended neither
        /// Completed nor Cancelled. The task is then deleted from its group by Id in every case.
        /// </summary>
        public override void OnRemovedFromQueue(bool ommited) {
            base.OnRemovedFromQueue(ommited);

            if (Status != TransferStatus.Completed && Status != TransferStatus.Cancelled)
                TransferGroup.Log.Log(LogEventType.NormalOperation, LocalPath, "TransferOmitted", 0);

            TransferGroup.DeleteTransferTask(Id);
        }
        #endregion
    }
}
