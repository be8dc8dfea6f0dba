/*
 * Monitor for a multi-database backup that reports progress as byte totals over all tracked
 * databases.
 */
using CoreStructure.TransferTasksManagement;
using NLog;
using System.Collections.Generic;
using System.Linq;

namespace CoreStructure
{
    public class MultiDatabaseBackupStateMonitor : MultiTaskStateMonitor<
         long,
         ExtendedBackupUpdatableProcessedInfo,
         System.Guid,
         ITransferGroup,
         MultiTaskState>
    {
        public MultiDatabaseBackupStateMonitor(
            long multiTaskId,
            IDictionary<long, ExtendedBackupUpdatableProcessedInfo> initialState,
            ILogger logger) : base(multiTaskId, initialState, logger)
        {
        }

        /// <summary>
        /// Builds a new snapshot on every read by summing sent and total bytes over all items; an
        /// empty monitor reports zero for both. The sent total is passed before the overall total,
        /// matching the MultiTaskState constructor.
        /// </summary>
        public override MultiTaskState State =>
            new MultiTaskState(
                _stateByBackupItemId,
                _stateByBackupItemId.Values.Sum(x => x.SentBytesB),
                _stateByBackupItemId.Values.Sum(x => x.TotalBytesB));
    }
}
