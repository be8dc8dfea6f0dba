/*
 * Snapshot of a multi-task's progress: the state of each database keyed by id, plus the sent and
 * total bytes across them.
 */
using System.Collections.Immutable;

namespace CoreStructure
{
    public class MultiTaskState
    {
        public readonly ImmutableDictionary<long, ExtendedBackupUpdatableProcessedInfo> Databases;
        public readonly long TotalMultiTaskBytes;
        public readonly long SentMultiTaskBytes;

        /// <summary>
        /// Unlike the other members, this stays writable and starts as "inProgress", so a holder
        /// can change the status after construction.
        /// </summary>
        public string Status = "inProgress";

        public MultiTaskState(
            ImmutableDictionary<long, ExtendedBackupUpdatableProcessedInfo> databases,
            long sentMultiTaskBytes,
            long totalMultiTaskBytes)
        {
            Databases = databases;
            SentMultiTaskBytes = sentMultiTaskBytes;
            TotalMultiTaskBytes = totalMultiTaskBytes;
        }
    }
}
