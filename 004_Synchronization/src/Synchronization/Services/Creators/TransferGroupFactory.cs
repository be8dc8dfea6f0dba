using CoreStructure.FunctionalSubsystems;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.TransferTasksManagement;
using MSSqlServerBackup.Services;
using Synchronization.Interfaces.Creators;
using System;
using TransferGroupsComponents;
using static MSSqlServerBackup.Services.MultiTaskStateMonitorBase;

namespace Synchronization.Services.Creators
{
    public class TransferGroupFactory : ITransferGroupFactory
    {
        private readonly IUploadTasksStatistics _statistics;

        public TransferGroupFactory(IUploadTasksStatistics statistics)
        {
            _statistics = statistics ?? throw new ArgumentNullException(nameof(statistics));
        }

        /// <summary>
        /// May return null: always for files-only sync now, and also when a two-way group is
        /// created with a root id, because that result is not returned.
        /// </summary>
        public ITransferGroup FindOrCreateTransferGroup(long? synchronizationRootId, SynchronizationType type, ISourceConnection connection, out ITransferGroupPreparingHandle handle, SyncNowMode mode, MultiTaskStateMonitorBase monitor)
        {
            handle = null;
            var transferGroupType = type == SynchronizationType.OneWay ? TransferGroupType.FileBackup : TransferGroupType.TwoWaySynchronization;
            // For Sync now, we don't search in the database for existed transfer groups. We create new one

            if (mode == SyncNowMode.OnlyFiles)
                return null;

            // Without a root id, or for two-way synchronization, a new group is always created and
            // no lookup is done.
            if (synchronizationRootId == null || type == SynchronizationType.TwoWay)
                return _statistics.CreateTransferGroup(connection, transferGroupType);

            // search for transfer group in memory for sync now
            // after application close without grasseful dispose (kill process for example) in memory transfer groups could be lost so no db search afterwards but transfer group creation

            var transferGroup = _statistics.FindFileTransferGroup(synchronizationRootId.Value, out handle);

            if (transferGroup != null)
                return transferGroup;

            ITransferGroup newTrasferGroup = null;
            // The monitor's backup identity strings must parse as GUIDs or the Guid constructor
            // throws.
            if (type == SynchronizationType.OneWay)
                newTrasferGroup = _statistics.CreateFilesTransferGroup(synchronizationRootId.Value, connection, new ProcessProgressActivitiesToolkit() { Monitor = monitor }, new SynchDb.MultiDbTaskOccurrenceIdentity(synchronizationRootId.Value, new Guid(monitor.BackupIdentity.BackupTaskApiId), new Guid(monitor.BackupIdentity.BackupTaskOccurrenceApiId)));
            else
                _statistics.CreateTwoWaySynchronizationTransferGroup(synchronizationRootId.Value, connection);
            return newTrasferGroup;
        }
    }
}
