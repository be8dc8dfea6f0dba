/*
 * Gets a transfer group for a root from the factory and turns the group's events into state
 * changes on the file state monitor. For file-based groups, a Passed status reports
 * FileBackupFinished with the group's outcome. When a files-backup group becomes obsolete, queued
 * status updates are flushed; unless the monitor already has an outcome, a cancelled or forced
 * finish is then reported. The group id is mapped to the root id before FileBackupStarted is
 * raised, so the mapping exists when the start event arrives.
 */
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.TransferTasksManagement;
using CoreStructure.TransferTasksManagement.Events;
using Helpers;
using Synchronization.Interfaces.Creators;
using System;
using TransferGroupsComponents;
using static CoreStructure.MultiBackupTask.State.Model.TransferInfo.FileBackupFinished;

namespace Synchronization.Services.Creators
{
    public class TransferGroupInitializer : ITransferGroupInitializer
    {
        private readonly ITransferGroupFactory _transferGroupFactory;
        private readonly ISynchronizationDatabase _synchronizationDatabase;
        private readonly ILoggedUserContext _loggedUserContext;

        public TransferGroupInitializer(ITransferGroupFactory transferGroupFactory, ISynchronizationDatabase synchronizationDatabase, ILoggedUserContext loggedUserContext)
        {
            _transferGroupFactory = transferGroupFactory ?? throw new ArgumentNullException(nameof(transferGroupFactory));
            _synchronizationDatabase = synchronizationDatabase ?? throw new ArgumentNullException(nameof(synchronizationDatabase));
            _loggedUserContext = loggedUserContext ?? throw new ArgumentNullException(nameof(loggedUserContext));
        }

        public ITransferGroup InitialiseTransferGroup(FileStateMonitor monitor, ISourceConnection sourceConnection, SyncNowMode mode, SynchronizationType synchronizationType, out ITransferGroupPreparingHandle handle, long synchronizationRootId)
        {
            ITransferGroup transferGroup;
            // mode must not be OnlyFiles, because the factory returns null for that mode and the
            // GroupObsoleted subscription below needs a group.
            transferGroup = _transferGroupFactory.FindOrCreateTransferGroup(synchronizationRootId, synchronizationType, sourceConnection, out handle, mode, monitor);

            if (transferGroup is FileBasedTransferGroup filesTransferGroup)
            {
                filesTransferGroup.TransferDetailedStatusChanged += (sender, e) =>
                {
                    // Handles only events whose sender is a TransferGroupStateManager, and only
                    // its Passed status, so earlier status changes never report
                    // FileBackupFinished.
                    if (!(sender is TransferGroupsComponents.TransferGroup.TransferGroupStateManager stateManager)) return;

                    if (stateManager.Status == TransferGroupStatus.Passed)
                    {
                        monitor.StateChanged(new FileBackupFinished(filesTransferGroup.TransferGroupId, stateManager.Outcome));
                    }
                };
            }

            transferGroup.GroupObsoleted += (sender, e) =>
            {
                if (!(sender is FilesBackupTransferGroup concreteTransferGroup)) return;

                // The flush happens before the outcome check, so queued updates are written even
                // when the monitor already has an outcome.
                _synchronizationDatabase.FlushQueuedTransferStatusUpdates(null);

                if (monitor.IsOutcomeStatusSet) return;

                // A cancelled user token reports Cancelled whatever the group's own outcome is;
                // otherwise the group's outcome is sent with the force-set event type.
                if (_loggedUserContext.UserAuthToken.Token.IsCancellationRequested)
                {
                    monitor.StateChanged(new FileBackupFinished(concreteTransferGroup.TransferGroupId, TransferGroupOutcome.Cancelled));
                }
                else
                {
                    monitor.StateChanged(new FileBackupFinishedForceSetItemOutcome(concreteTransferGroup.TransferGroupId, concreteTransferGroup.Outcome));
                }
            };

            monitor.AddMapping(transferGroup.TransferGroupId, synchronizationRootId);
            monitor.StateChanged(new FileBackupStarted(transferGroup.TransferGroupId));

            return transferGroup;
        }
    }
}
