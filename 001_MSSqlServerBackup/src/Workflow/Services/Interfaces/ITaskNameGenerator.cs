/*
 * Builds a database backup's process name from its remote id.
 */
namespace MSSqlServerBackup.Workflow.Services.Interfaces;

public interface ITaskNameGenerator
{
    string GetDatabaseBackupProcessName(long backupRemoteId);
}
