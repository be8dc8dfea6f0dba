/*
 * Records a backup event for one database backup task within a multi-database task occurrence.
 */
using CoreStructure.MultiDatabaseBackup;

namespace MSSqlServerBackup.Workflow.Services.Interfaces;

public interface MultiDbTaskStatusAgregator
{
    void AddEvent(BackupEvent backupType, long multiDbTaskOccurrenceId, long databaseBackupTaskId);
}
