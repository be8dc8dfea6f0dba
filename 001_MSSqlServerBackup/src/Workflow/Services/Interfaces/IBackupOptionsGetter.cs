/*
 * Looks up the backup options for a database backup task by its remote id.
 */
using CoreStructure.TaskScheduler;

namespace MSSqlServerBackup.Workflow.Services.Interfaces;

public interface IBackupOptionsGetter
{
    DBBackupOptions GetBackupOptions(long backupTaskRemoteId);
}
