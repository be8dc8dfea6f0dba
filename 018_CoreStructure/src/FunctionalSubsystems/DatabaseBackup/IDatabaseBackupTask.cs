/*
 * Settings and state of a backup task for one database. It holds the server and authentication
 * settings, the target remote path, a temporary local path and the schedule. It also keeps the
 * bookkeeping that decides between full and incremental backups.
 */
using BaseStructures;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using GarraNia.Paths;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup
{
    public interface IDatabaseBackupTask : IBackupTask
    {
        long BackupTaskId { get; }
        string Server { get; set; }
        string FullServerName { get; set; }
        AuthenticationType AuthenticationType { get; set; }

        /// <summary>
        /// Login and Password carry the Obsolete attribute, so any use of them is flagged at build
        /// time; CredentialsId links stored credentials.
        /// </summary>
        [System.Obsolete]
        string Login { get; set; }

        [System.Obsolete]
        string Password { get; set; }

        string DatabaseName { get; set; }
        IBardVisualRemotePath TargetRemotePath { get; set; }
        string TemporaryLocalPath { get; set; }
        long? ScheduleId { get; set; }
        bool ForceFullBackup { get; set; }
        System.DateTime? LastBackupTime { get; set; }
        System.DateTime? LastBackupStartTime { get; set; }
        /// <summary>
        /// Counts incremental backups since the last full backup; MaxIncrementalBackupsAmount and
        /// ForceFullBackup are the other inputs to that choice.
        /// </summary>
        uint IncrementalBackupsAmountSinceLastFull { get; set; }
        uint MaxIncrementalBackupsAmount { get; set; }
        long? CredentialsId { get; set; }
        /// <summary>
        /// Log sequence numbers for checkpoint, transaction log and differential backups are held
        /// as nullable decimals.
        /// </summary>
        decimal? LastCheckpointLSN { get; set; }
        decimal? LastLsnForTransactionLogBackup { get; set; }
        decimal? CheckpointLsnForDifferentialBackup { get; set; }
        long MultiDbTaskId { get; set; }
        bool IsSystemDatabase { get; set; }
    }
}
