/*
 * Backup options source that ignores the schedule id and always returns the same settings: a full
 * backup, a differential count of 2, and a full backup whenever a differential one is not
 * possible.
 */
using CoreStructure.TaskScheduler;

namespace MSSqlServerBackup.Workflow.Services.Interfaces
{
    public class SimpleOptionsGetter : IBackupOptionsGetter
    {
        public DBBackupOptions GetBackupOptions(long ScheduleId)
        {
            return new DBBackupOptions
            {
                DifferentialBackupNotPossibleAction = DBBackupOptions.DBBackupDifferentialBackupNotPossibleAction.DoFull,
                DifferentialBackupsCount = 2,
                Type = DBBackupOptions.DBBackupType.Full
            };
        }
    }
}
