/*
 * Serves as the base for file-oriented transfer groups that talk to the remote side over the
 * group's Session. A subclass factory method builds each report, PerformActionAndReadOk sends it,
 * and then one reply package is read from the session stream. A progress timer pushes progress
 * information at intervals. SSN act and fulfillment confirmations are sent on demand, and each
 * returns true or false. All session traffic runs under SessionLock, so a timer tick and a
 * confirmation cannot interleave their request and reply on the shared stream.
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
using RSyncLib.DataPackages;
using CoreStructure.TransferTasksManagement;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;

using System.Timers;
using NLog;
using SynchDb;

namespace TransferGroupsComponents
{
    public abstract class FileBasedTransferGroup : TransferProgressGroup
    {

        internal FileBasedTransferGroup(ILoggedUserContext userContext, Guid transferGroupId, TransferTaskManagerStatistics statistics, string logPath, long syncFileId, ITransferGroupLog log, ISourceConnection connection, IRSyncConnector rsync, IActionsAbstractFactory actionsFactory, ISynchronizationDatabase synchronizationDatabase, ILogger logger, CoreStructure.MultiBackupTask.State.IStateChanged<ITransferInfo> multiTaskStateManager, INonBlockindMessageDispatcher messageDispatcher, TransferGroupType transferGroupType, MultiDbTaskOccurrenceIdentity multiDbTaskOcurrenceIdentity, IDbOptionsProvider dbOptionsProvider)
            : base(userContext, transferGroupId, statistics, logPath, syncFileId, log, connection, rsync, actionsFactory, synchronizationDatabase, logger, multiTaskStateManager, messageDispatcher, transferGroupType, multiDbTaskOcurrenceIdentity, dbOptionsProvider)
        {
        }

        /// <summary>
        /// Subclasses build the progress report here; it is called on each timer tick that is not
        /// skipped.
        /// </summary>
        protected abstract IRemoteAction CreateProgressInformationAction();

        protected abstract IRemoteAction CreateSSNAConfirmedAction();

        protected abstract IRemoteAction CreateSSNFUlfillmentAction(ITransferLogSummary summary);

        /// <summary>
        /// Set only while a progress send is in flight, and both read and changed under
        /// SessionLock.
        /// </summary>
        bool _sendingProgressInformationToRsyncIsBeeingPerformedCurrently = false;

        protected override void OnProgressTimerElapsed(object? sender, ElapsedEventArgs e)
        {
            lock (SessionLock)
            {
                // A tick is skipped when a send is already running, the group is obsoleted, or the
                // transfer is paused; skipped ticks are not queued or retried.
                if (!_sendingProgressInformationToRsyncIsBeeingPerformedCurrently && !Obsoleted && !TransferIsPaused)
                {
                    _sendingProgressInformationToRsyncIsBeeingPerformedCurrently = true;
                    try
                    {
                        _logger.Trace("{message}", "Send progressInformation action");
                        PerformActionAndReadOk(CreateProgressInformationAction());
                    }
                    catch (Exception ae)
                    {
                        // A failed progress send is only logged, so the timer keeps running and a
                        // later tick tries again.
                        _logger.Error(ae);
                    }
                    // Reached after success and after a caught exception alike, so the next tick
                    // is never blocked by an earlier failure.
                    _sendingProgressInformationToRsyncIsBeeingPerformedCurrently = false;
                }
            }
        }

        public override bool OnReportSSNFulfillmentConfirmed(ITransferLogSummary summary)
        {
            try
            {
                lock (SessionLock)
                {
                    PerformActionAndReadOk(CreateSSNFUlfillmentAction(summary));
                    // After the remote side confirms the fulfillment action, this side answers
                    // with its own OK on the same stream, still under the lock; the act
                    // confirmation below sends no such OK.
                    Session.BaseStream.SendOk();
                }
                return true;
            }
            catch (Exception ae)
            {
                _logger.Error(ae);
                // Any failure while building, sending or reading is logged and reported as false
                // instead of being thrown to the caller.
                return false;
            }
        }

        public override bool OnReportSSNActConfirmed()
        {
            try
            {
                lock (SessionLock)
                {
                    PerformActionAndReadOk(CreateSSNAConfirmedAction());
                    return true;
                }
            }
            catch (Exception ae)
            {
                _logger.Error(ae);
                return false;
            }
        }

        protected void PerformActionAndReadOk(IRemoteAction remoteAction)
        {
            Session.PerformAction(remoteAction);
            // Exactly one package is read right after the action, so the reply is consumed before
            // the next request uses the stream; it is wrapped as an OperationSuccessfulPackage.
            OperationSuccessfulPackage op = new OperationSuccessfulPackage(Session.BaseStream.ReadPackage());
        }
    }
}
