/*
 * A progress or result message from a database backup run, recorded as an activity with its own
 * id.
 */
using System;

namespace MSSqlServerBackup.Workflow.State
{
    using Activities;
    using SynchDb;

    public class DatabaseBackupProcessInformation : IActivity
    {
        private readonly DateTime? _eventTime;
        public InformationType InformationType { get; set; }

        public BackupEvent Message { get; set; }

        public BackupEvent DetailedReason { get; set; }
        public string ProcessId { get; set; }

        public MultiDbTaskOccurrenceIdentity MultiDatabaseBackupOccurrenceIdentity { get; set; }

        public long BackupTaskRemoteId { get; set; }

        public Guid ActivityId { get; set; }

        public DatabaseBackupProcessInformation(InformationType informationType, BackupEvent message, BackupEvent detailedReason = BackupEvent.Unknown, DateTime? eventTime = null)
        {
            // Without an explicit time, the local clock at construction is used, not UTC.
            _eventTime = eventTime ?? DateTime.Now;
            InformationType = informationType;
            Message = message;
            DetailedReason = detailedReason;
            // ProcessId, the occurrence identity and the remote task id are not set here. They
            // keep their defaults until a caller assigns them.
            ActivityId = Guid.NewGuid();
        }
    }
}
