/*
 * Event data for a transfer group status change: the group Guid, the backup id, the status, the
 * detailed status and the outcome. The constructor sets all of them once.
 */
using System;

namespace CoreStructure.TransferTasksManagement.Events
{
    [Serializable]
    public class TransferGroupStatusChangedEventArgs : EventArgs
    {
        public Guid TransferGroupGuid { get; private set; }
        public long BackupId { get; private set; }
        public TransferGroupStatus Status { get; private set; }
        public TransferGroupDetailedStatus DetailedStatus { get; private set; }
        /// <summary>
        /// A readonly field rather than a property, but like the private-set properties it is fixed
        /// after construction.
        /// </summary>
        public readonly TransferGroupOutcome Outcome;

        public TransferGroupStatusChangedEventArgs(Guid transferGroupGuid , long backupId , TransferGroupStatus status , TransferGroupDetailedStatus detailedStatus , TransferGroupOutcome transferGroupOutcome)
        {
            BackupId = backupId;
            TransferGroupGuid = transferGroupGuid;
            Status = status;
            DetailedStatus = detailedStatus;
            Outcome = transferGroupOutcome;
        }
    }
}
