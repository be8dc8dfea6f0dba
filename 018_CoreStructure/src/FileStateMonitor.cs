using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ApiControllers;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.MultiTaskTransferInformation.Model;
using CoreStructure.TransferTasksManagement;
using MSSqlServerBackup.Services;
using NLog;
using WebSocketCommunication.Dispatchers;

namespace CoreStructure
{
    /// <summary>
    /// The state monitor of one file backup run: one item for each synchronization root of the
    /// multi-file task, the run's cancel and suspend flags, and the outcome set on the run as a
    /// whole. Its major and minor updates go out as those of the database backups do.
    /// </summary>
    public class FileStateMonitor : MultiTaskStateMonitorBase, IFileBackupStateMonitor
    {
        private const int MessageVersion = 1;
        private readonly ISynchronizationDatabase _synchronizationDatabase;
        private long _filesSize;

        public FileStateMonitor(ITaskInformation taskInformation,
            IList<ExtendedBackupUpdatableProcessedInfo> initialState,
            INonBlockindMessageDispatcher dispatcher,
            IKafkaSender kafkaSender,
            IScheduleService scheduleService,
            long? scheduleId,
            ISynchronizationDatabase synchronizationDatabase,
            long rootNodeRemoteId,
            ILogger logger)
            : base(taskInformation, initialState, dispatcher, kafkaSender, scheduleService, scheduleId, logger, MessageVersion)
        {
            _synchronizationDatabase = synchronizationDatabase;
            RootNodeRemoteId = rootNodeRemoteId;
        }

        /// <summary>
        /// The multi-file task's id, under which the monitor is registered.
        /// </summary>
        public long RootNodeRemoteId { get; }

        public bool IsCanceled { get; set; }

        public bool IsSuspended { get; set; }

        public bool IsOutcomeStatusSet { get; private set; }

        public TransferGroupOutcome Outcome { get; private set; } = TransferGroupOutcome.None;

        public void AddFileSize(long length) => Interlocked.Add(ref _filesSize, length);

        /// <summary>
        /// Sets the run's outcome and forces it onto the item of the given transfer group; a group
        /// that closes later no longer changes the item's outcome.
        /// </summary>
        public void SetOutcomeStatus(Guid transferGroupId, TransferGroupOutcome outcome)
        {
            Outcome = outcome;
            IsOutcomeStatusSet = true;
            StateChanged(new FileBackupFinishedForceSetItemOutcome(transferGroupId, outcome));
        }

        /// <summary>
        /// Finishes a run that sent no file. Its items may hold no outcome yet, so the run's status
        /// is the worst outcome of its roots' transfer groups; a cancelled group counts as an error.
        /// </summary>
        public Status SetStatusFinishedNoFilesTransferred(IEnumerable<ITransferGroup> transferGroups)
        {
            lock (_locker)
            {
                var outcomes = transferGroups.Select(group => group.Outcome).ToList();
                var status = outcomes.Any(x => x == TransferGroupOutcome.Error || x == TransferGroupOutcome.Cancelled)
                    ? Status.StatusOutcome.Error
                    : outcomes.Contains(TransferGroupOutcome.Warning) ? Status.StatusOutcome.Warning : Status.StatusOutcome.Success;
                _actualStatus = Status.CompletedStatus(status);
                SendMajorUpdate(null, Items);
                return _actualStatus;
            }
        }

        /// <summary>
        /// The transfer group mapped to the given root's remote id, if one is.
        /// </summary>
        public bool TryGetTransferGroupId(long rootRemoteId, out Guid transferGroupId)
        {
            foreach (var mapping in _businessIdByTransferGroupId)
            {
                if (mapping.Value != rootRemoteId) continue;
                transferGroupId = mapping.Key;
                return true;
            }
            transferGroupId = Guid.Empty;
            return false;
        }

        protected override DateTime? GetBackupStartTime() =>
            _synchronizationDatabase.GetLatestOccurreneOfMultiFileTask(RootNodeRemoteId);
    }
}
