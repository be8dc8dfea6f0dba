/*
 * Specializes FileBasedTransferGroup for file backups and supplies the three remote actions it
 * sends: progress, SSN act confirmation and SSN fulfillment. ActionsFactory builds each action
 * from the group's BackupId. The SSN actions also carry the transfer group id and the multi-db
 * task occurrence api id. The constructor fixes the group type to FileBackup and passes the
 * activities toolkit's Monitor to the base as its state manager.
 */
using System;
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using WebSocketCommunication.Dispatchers;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using CoreStructure.TransferTasksManagement;

using NLog;

using SynchDb;

namespace TransferGroupsComponents
{
    public abstract class FilesTransferGroup : FileBasedTransferGroup
    {
        /// <summary>
        /// Reports FileBackup, matching the type the constructor hands to the base class.
        /// </summary>
        override public TransferGroupType TransferGroupType => TransferGroupType.FileBackup;

        internal FilesTransferGroup(ILoggedUserContext userContext, Guid transferGroupId, TransferTaskManagerStatistics statistics, string logPath, long syncFileId, ITransferGroupLog log, ISourceConnection connection, IRSyncConnector rsync, IActionsAbstractFactory actionsFactory, ISynchronizationDatabase synchronizationDatabase, INonBlockindMessageDispatcher messageDispatcher, ILogger logger, MultiDbTaskOccurrenceIdentity multiDbTaskOcurrenceIdentity, ProcessProgressActivitiesToolkit activitiesTooklkit, IDbOptionsProvider dbOptionsProvider)
            : base(userContext, transferGroupId, statistics, logPath, syncFileId, log, connection, rsync, actionsFactory, synchronizationDatabase, logger, activitiesTooklkit.Monitor, messageDispatcher, TransferGroupType.FileBackup, multiDbTaskOcurrenceIdentity, dbOptionsProvider)
        {
        }

        protected override IRemoteAction CreateProgressInformationAction()
        {
            _logger.Debug("{message}, {transferGroupSentBytes}, {transferGroupId}, {backupId}, {transferGroupTotalBytes}", "Create Progress Information Action (FilesTransferGroup)", TransferGroupSentBytes, TransferGroupId, BackupId, TransferGroupTotalBytes);
            // Progress carries the group's total and sent byte counts for BackupId, not a
            // percentage, e.g. total 1000 and sent 250.
            return ActionsFactory.CreateFilesTransferProgressAction(BackupId, TransferGroupTotalBytes, TransferGroupSentBytes);
        }

        protected override IRemoteAction CreateSSNAConfirmedAction()
        {
            _logger.Info("{message}, {transferGroupId}", "Create SSN Confirmed Action (FilesTransferGroup)", _transferGroupId);
            // The act confirmation also carries DetailedStatus in addition to the group, backup
            // and occurrence ids.
            return ActionsFactory.CreateFilesSSNActRemoteAction(_transferGroupId, BackupId, DetailedStatus, MultiDbTaskremoteId.MultiDbBackupTaskOccurrenceApiId);
        }

        protected override IRemoteAction CreateSSNFUlfillmentAction(ITransferLogSummary summary)
        {
            _logger.Info("{message}, {transferGroupId}", "Create SSN Fulfillment Action (FilesTransferGroup)", _transferGroupId);
            // Because of the null-conditional, a group without a multi-db task identity sends a
            // null occurrence id here.
            return ActionsFactory.CreateFilesSSNFulfillmentRemoteAction(_transferGroupId, BackupId, summary, MultiDbTaskremoteId?.MultiDbBackupTaskOccurrenceApiId);
        }
    }
}
