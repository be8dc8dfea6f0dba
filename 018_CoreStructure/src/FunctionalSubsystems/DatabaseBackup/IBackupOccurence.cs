/*
 * One recorded run of a backup: the backup id, a Guid kept as a string, the transfer group's
 * status, outcome, type and detailed status, and nullable start and end times.
 */
using CoreStructure.TransferTasksManagement;
using System;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup
{
    public interface IBackupOccurence
    {
        long BackupId { get; }
        string Guid { get; }
        TransferGroupStatus Status { get; }
        TransferGroupOutcome Outcome { get; }
        TransferGroupType Type { get; }
        TransferGroupDetailedStatus DetailedStatus { get; }
        DateTime? StartTime { get; }
        DateTime? EndTime { get; }
    }
}
