/*
 * Event data reporting progress for one transfer group and backup: total bytes, transferred bytes
 * and a progress value. All are fixed at construction. Progress is stored as passed, not computed
 * from the byte counts.
 */
using System;

namespace CoreStructure.TransferTasksManagement.Events
{
    [Serializable]
    public class TransferProgressChangedEventArgs : EventArgs
    {
        public Guid TransferGroupGuid { get; private set; }
        public long BackupId { get; private set; }
        public long TotalBytes { get; private set; }
        public long TransferredBytes { get; private set; }
        public float Progress { get; private set; }

        public TransferProgressChangedEventArgs(Guid transferGroupGuid, long backupId, long totalBytes, long transferredBytes, float progress)
        {
            BackupId = backupId;
            TransferGroupGuid = transferGroupGuid;
            TotalBytes = totalBytes;
            TransferredBytes = transferredBytes;
            Progress = progress;
        }
    }
}
