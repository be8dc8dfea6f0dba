/*
 * Implements the concrete files-backup transfer group, which forwards per-task updates and upload
 * errors to the multi-task state manager. Task updates go through the base handling first and are
 * then reported as SingleFileTransferUpdated. Transfer info is filtered so that only
 * FileUploadError reaches the state manager. Issue reasons are wrapped into that type before they
 * are sent, so they always pass the filter.
 */
using System;
using CoreStructure;
using ITransferInfo = CoreStructure.MultiBackupTask.State.Model.TransferInfo.ITransferInfo;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using WebSocketCommunication.Dispatchers;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using CoreStructure.TransferTasksManagement;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiTaskTransferInformation.Model;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;

using NLog;

using SynchDb;

namespace TransferGroupsComponents
{
    public class FilesBackupTransferGroup : FilesTransferGroup
    {
        public FilesBackupTransferGroup(ILoggedUserContext userContext, Guid transferGroupId, TransferTaskManagerStatistics statistics, string logPath, long syncFileId, ITransferGroupLog log, ISourceConnection connection, IRSyncConnector rsync, IActionsAbstractFactory actionsFactory, ISynchronizationDatabase synchronizationDatabase, INonBlockindMessageDispatcher messageDispatcher, ILogger logger, MultiDbTaskOccurrenceIdentity multiDbTaskOcurrenceIdentity, ProcessProgressActivitiesToolkit activitiesTooklkit, IDbOptionsProvider dbOptionsProvider)
            : base(userContext, transferGroupId, statistics, logPath, syncFileId, log, connection, rsync, actionsFactory, synchronizationDatabase, messageDispatcher, logger, multiDbTaskOcurrenceIdentity, activitiesTooklkit, dbOptionsProvider)
        {
        }

        protected override void TaskUpdated(object? sender, TransferTaskUpdatedEventArgs e)
        {
            base.TaskUpdated(sender, e);
            // Reported only after the base handler has returned, carrying the updated task and
            // this group as its context.
            _multiTaskStateManager.StateChanged(new SingleFileTransferUpdated(e.Task, this));
        }

        public override void SendTransferInfo(ITransferInfo info)
        {
            // Any other ITransferInfo type is dropped without logging.
            if (info is FileUploadError)
            {
                _multiTaskStateManager.StateChanged(info);
            }
        }

        public override void SendTransferInfoWithIssueReason(IssueReason issueReason, IssueType issueType, ITransferTask? transferTask = null)
        {
            // Without a task the error refers to the group only; with one, the task is included as
            // well. Both branches go through SendTransferInfo, and since both build a
            // FileUploadError they always reach the state manager.
            if (transferTask == null)
                SendTransferInfo(new FileUploadError(this, new StateEvent(issueType, issueReason)));
            else
                SendTransferInfo(new FileUploadError(transferTask, this, new StateEvent(issueType, issueReason)));
        }
    }
}
