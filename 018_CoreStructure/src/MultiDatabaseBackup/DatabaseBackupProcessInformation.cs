/*
 * Describes one event of a database backup process: its type, message and detailed reason, plus
 * the identifiers of the process, the occurrence and the remote task. When no event time is given,
 * the constructor fills in the current local time. Every instance also gets a new ActivityId.
 */
using System;
using SynchDb;

namespace CoreStructure.MultiDatabaseBackup
{
  public class DatabaseBackupProcessInformation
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
      _eventTime = eventTime ?? DateTime.Now;
      InformationType = informationType;
      Message = message;
      DetailedReason = detailedReason;
      ActivityId = Guid.NewGuid();
      
    }


  }
}
