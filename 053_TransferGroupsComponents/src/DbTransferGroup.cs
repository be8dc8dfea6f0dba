/*
 * Specializes the file-based transfer group for database backups. It reports to the multi-task
 * state manager instead of tracking per-file outcomes, and it builds the database variants of the
 * remote progress, confirmation and fulfillment actions. Timer ticks, detailed status changes and
 * status changes each push a fresh TransferInfoFromTransferGroup snapshot of this group to that
 * manager. State is persisted by a nested state manager that writes to the synchronization
 * database before raising the status event. The fulfillment report runs its session exchange under
 * SessionLock.
 */
using System;
using System.Timers;
using System.Security;
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using Helpers;
using Constants;
using NLog;
using GarraNia.Paths;
using CoreStructure.TransferTasksManagement;
using RSyncLib;
using RSyncLib.Checksums;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using ITransferInfo = CoreStructure.MultiBackupTask.State.Model.TransferInfo.ITransferInfo;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using SynchDb;

namespace TransferGroupsComponents
{
    public class DbTransferGroup : FileBasedTransferGroup
    {
        public override TransferGroupType TransferGroupType => TransferGroupType.Database;

        public DbTransferGroup(ILoggedUserContext userContext, Guid transferGroupId, TransferTaskManagerStatistics statistics, string logPath
            , long dbId, ITransferGroupLog log, ISourceConnection connection, IRSyncConnector rsync, IActionsAbstractFactory actionsFactory, ISynchronizationDatabase synchronizationDatabase, ILogger logger, 
            CoreStructure.MultiBackupTask.State.IStateChanged<ITransferInfo> multiTaskStateManager, MultiDbTaskOccurrenceIdentity multiDbTaskremoteId, IDbOptionsProvider dbOptionsProvider) 
                : base(userContext, transferGroupId, statistics, logPath, dbId, log, connection, rsync, actionsFactory, synchronizationDatabase, 
                logger, multiTaskStateManager, null, TransferGroupType.Database, multiDbTaskremoteId, dbOptionsProvider)
        {
        }

        protected override void OnProgressTimerElapsed(object sender, ElapsedEventArgs e)
        {
            base.OnProgressTimerElapsed(sender, e);
            // The null-conditional call means a tick still runs the base processing but reports
            // nothing when no state manager was supplied.
            _multiTaskStateManager?.StateChanged(new TransferInfoFromTransferGroup(this));
        }

        protected override void OnDetailedStatusChanged(object sender, CoreStructure.TransferTasksManagement.Events.TransferGroupDetailedStatusChangedEventArgs e)
        {
            base.OnDetailedStatusChanged(sender, e);
            //send info to multitaskstatemanager
            _multiTaskStateManager?.StateChanged(new TransferInfoFromTransferGroup(this));
        }
        protected override void OnStatusChagned(object sender, CoreStructure.TransferTasksManagement.Events.TransferGroupStatusChangedEventArgs e)
        {
            base.OnStatusChagned(sender, e);
            // Cancelled outcomes are not forwarded; every other outcome is forwarded after the
            // base handler has run.
            if (e.Outcome == TransferGroupOutcome.Cancelled) return;

            // Unlike the timer and detailed-status handlers, this handler logs a missing manager
            // as a warning.
            if (_multiTaskStateManager == null)
            {
                _logger.Warn("{message}", "Multi task state manager is null");
                return;
            }

            _multiTaskStateManager.StateChanged(new TransferInfoFromTransferGroup(this));
        }

        public override void SendTransferInfo(ITransferInfo info)
        {
            // FileUploadError infos are dropped with a warning and never reach the state manager.
            if (info is FileUploadError)
            {
                _logger.Warn("{message} {transferGroupId}", "Trying to send FileUploadError for db backup task", TransferGroupId);
                return;
            }

            // A NullReferenceException from this call, such as one from a missing manager, is
            // logged as a warning; other exceptions propagate to the caller.
            try
            {
                _multiTaskStateManager.StateChanged(info);
            }
            catch(NullReferenceException x)
            {
                _logger.Warn(x, "{message} {error}", "Error while sending transfer info to multi task state manager - state manager is null", x);
            }
        }

        protected override TransferGroupStateManager CreateStateManager(ISynchronizationDatabase synchronizationDatabase, MultiDbTaskOccurrenceIdentity identity)
        {
            // Passes _newEachTimeDOP as the options provider; Update calls CreateOptions on it for
            // every database write.
            return new DbTransferGroupStatusManager(this, synchronizationDatabase, identity, _newEachTimeDOP);
        }

        protected override IRemoteAction CreateProgressInformationAction()
        {
            _logger.Debug("{message}, {transferGroupSentBytes}, {transferGroupId}, {backupId}, {transferGroupTotalBytes}", 
                "Create Progress Information Action (DbTransferGroup)",
                TransferGroupSentBytes, TransferGroupId, BackupId, TransferGroupTotalBytes);
            // The progress action carries only the backup id and the group's total and sent byte
            // counts, read at the moment of the call.
            return ActionsFactory.CreateDbsTransferProgressAction(BackupId,
                TransferGroupTotalBytes, TransferGroupSentBytes);
        }

        protected override IRemoteAction CreateSSNAConfirmedAction()
        {
            // The confirmation action includes the current DetailedStatus and the remote
            // occurrence id of the multi-database task.
            return ActionsFactory.CreateDbSSNActRemoteAction(_transferGroupId, BackupId, DetailedStatus, MultiDbTaskremoteId.MultiDbBackupTaskOccurrenceApiId);
        }

        protected override IRemoteAction CreateSSNFUlfillmentAction(CoreStructure.TransferTasksManagement.ITransferLogSummary summary)
        {
            _logger.Info("{message}, {transferGroupId}", "Create SSN Fulfillment Action (DbTransferGroup)", _transferGroupId);
            return ActionsFactory.CreateDbSSNFulfillmentRemoteAction(_transferGroupId, BackupId, summary);
        }

        public override void SaveInformation(IBardLocalPath filePath, LogEventType eventType, string eventId)
        {
            // Per-file events are not recorded here: the path is ignored, only the event id
            // matters, and a null or blank id does nothing.
            if(string.IsNullOrWhiteSpace(eventId)) return;
            // Only a QuotaExceeded id, matched case-insensitively, has an effect: it adds the
            // out-of-account-space technical reason when an information writer exists.
            if (eventId.Equals("QuotaExceeded", StringComparison.OrdinalIgnoreCase))
            {
                if (_informationWriter != null)
                {
                    _informationWriter.AddTechnicalReason(BackupEvent.OutOfAccountSpace);
                }
                else
                {
                    _logger.Warn("{message}", "information writer is null");
                }
            }
        }

        public override bool OnReportSSNFulfillmentConfirmed(ITransferLogSummary summary)
        {
            try
            {
                // Holding SessionLock keeps the fulfillment request, its OK reply and the OK sent
                // back as one exchange that other code taking the same lock cannot interleave
                // with.
                lock (SessionLock)
                {
                    PerformActionAndReadOk(CreateSSNFUlfillmentAction(summary));
                    Session.BaseStream.SendOk();
                }

                return true;
            }
            catch (Exception exc)
            {
                // Any failure in the exchange is logged and returned as false instead of being
                // thrown.
                _logger.Error(exc);
                return false;
            }
        }

        protected class DbTransferGroupStatusManager : TransferGroupStateManager
        {
            public DbTransferGroupStatusManager(TransferGroup transferGroup, ISynchronizationDatabase synchronizationDatabase, MultiDbTaskOccurrenceIdentity multiDbTaskRemoteId, IDbOptionsProvider dbOptionsProvider)
                : base(transferGroup, synchronizationDatabase, dbOptionsProvider, multiDbTaskRemoteId)
            {
            }
            /// <summary>
            /// Writes the occurrence with the current status, outcome and freshly created options
            /// before raising the status-changed event, so listeners see a state that is already
            /// stored.
            /// </summary>
            protected override void Update()
            {
                // Undefined groups are neither stored nor announced by this manager.
                if (_transferGroup.TransferGroupType == TransferGroupType.Undefined)
                    return;
                _synchronizationDatabase.InsertOrUpdateBackupOccurence(Status, Outcome, _transferGroup.TransferGroupId.ToString(), _transferGroup.DbId, _transferGroup.TransferGroupType, DetailedGroupStatus, MultiDbTaskLocalId, _dbOptionsProvider.CreateOptions());
                RaiseTransferGroupStatusChanged(new CoreStructure.TransferTasksManagement.Events.TransferGroupStatusChangedEventArgs(_transferGroup.TransferGroupId, _transferGroup.DbId, Status, DetailedGroupStatus, Outcome));
            }
        }
    }
}
