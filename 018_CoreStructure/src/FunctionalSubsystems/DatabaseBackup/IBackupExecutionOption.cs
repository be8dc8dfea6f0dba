/*
 * The backup kind to run and whether the incremental counter should change.
 */
namespace CoreStructure.FunctionalSubsystems.DatabaseBackup
{
    public interface IBackupExecutionOption
    {
        DBBackupType BackupType { get; }
        bool ChangeIncrementalBackupCounterSinceLastFull { get; }
    }
}
