/*
 * Holds a read-only record of one backup run: its id, guid, transfer group status, outcome, type
 * and detailed status, plus optional start and end times. Every value is set once in the
 * constructor, and ToString renders the record as readable text.
 */
using System;
using System.Text;
using CoreStructure.TransferTasksManagement;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup
{
    [Serializable]
    public class BackupOccurence : IBackupOccurence
    {
        public BackupOccurence(long backupId, string guid, TransferGroupStatus status, TransferGroupOutcome outcome, TransferGroupType type, TransferGroupDetailedStatus detailedStatus, DateTime? startTime, DateTime? endTime)
        {
            BackupId = backupId;
            Guid = guid;
            Status = status;
            Outcome = outcome;
            Type = type;
            DetailedStatus = detailedStatus;
            StartTime = startTime;
            EndTime = endTime;
        }

        /// <summary>
        /// Writes each field on its own line, ending every line but the last with a comma. A null
        /// StartTime or EndTime prints as an empty value.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.AppendLine($"BackupID: {BackupId}, ");
            builder.AppendLine($"Guid: {Guid}, ");
            builder.AppendLine($"TransferGroupStatus: {Status}, ");
            builder.AppendLine($"Outcome: {Outcome}, ");
            builder.AppendLine($"Type: {Type}, ");
            builder.AppendLine($"TransferGroupStatus: {Status}, ");
            builder.AppendLine($"DetailedStatus: {DetailedStatus}, ");
            builder.AppendLine($"StartTime: {StartTime}, ");
            builder.AppendLine($"EndTime: {EndTime}");
            return builder.ToString();
        }

        public long BackupId { get; }
        public string Guid { get; }
        public TransferGroupStatus Status { get; }

        public TransferGroupOutcome Outcome { get; }

        public TransferGroupType Type { get; }

        /// <summary>
        /// Nullable, so a run can be recorded without a start time, and likewise without an end
        /// time.
        /// </summary>
        public DateTime? StartTime { get; }

        public DateTime? EndTime { get; }

        public TransferGroupDetailedStatus DetailedStatus { get; }
    }
}
