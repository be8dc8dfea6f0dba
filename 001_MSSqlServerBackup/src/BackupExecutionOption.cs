using CoreStructure.FunctionalSubsystems.DatabaseBackup;

namespace MSSqlServerBackup
{
    /// <summary>
    /// The backup type chosen for one run, and whether the run moves the task's counter of
    /// differential backups made since the last full one.
    /// </summary>
    public class BackupExecutionOption : IBackupExecutionOption
    {
        public DBBackupType BackupType { get; }
        public bool ChangeIncrementalBackupCounterSinceLastFull { get; }

        public BackupExecutionOption(DBBackupType backupType, bool changeIncrementalBackupCounterSinceLastFull)
        {
            BackupType = backupType;
            ChangeIncrementalBackupCounterSinceLastFull = changeIncrementalBackupCounterSinceLastFull;
        }
    }
}
