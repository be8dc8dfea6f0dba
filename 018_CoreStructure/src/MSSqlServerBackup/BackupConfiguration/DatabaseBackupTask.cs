/*
 * Holds the settings and backup progress of one SQL Server database backup as a serializable task.
 * The full constructor checks credentials and the required names and paths. The copy constructor
 * rebuilds a task from any IDatabaseBackupTask through it, then carries over the incremental
 * counter that the full constructor resets. CreateNewBackupTask builds a fresh task with a marker
 * id, no login or password, the default schedule, a forced full backup and zeroed log sequence
 * numbers. Accept lets a BackupTaskVisitor dispatch on this concrete type.
 */
using System;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using System.Runtime.Serialization;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using GarraNia.Paths;
using BaseStructures;

namespace MSSqlServerBackup.BackupConfiguration {
    [Serializable()]
    public class DatabaseBackupTask : IDatabaseBackupTask, IBackupTask {
        /// <summary>
        /// Marker id that CreateNewBackupTask gives to the tasks it builds, in place of a real
        /// BackupTaskId.
        /// </summary>
        private const long NoIdValue = -1;

        /// <summary>
        /// OptionalField lets serialized data that lacks this field still deserialize, leaving it
        /// null; the field backs LastBackupStartTime.
        /// </summary>
        [OptionalField]
        public DateTime? _lastBackupStartTime;

        /// <summary>
        /// Leaves every property at its default and skips the constructor checks, so DatabaseName,
        /// Server and the paths may stay null.
        /// </summary>
        public DatabaseBackupTask() {
        }

        public string Name {
            get => DatabaseName;
        }

        /// <summary>
        /// The visitor's overload for this type runs, and its result is returned.
        /// </summary>
        public bool Accept(BackupTaskVisitor visitor) {
            return visitor.Visit(this);
        }


        public long? CredentialsId { get; set; }
        public long BackupTaskId { get; set; }
        public long? ScheduleId { get; set; }
        public string Server { get; set; }

        /// <summary>
        /// No constructor here sets FullServerName; it stays null unless it is assigned.
        /// </summary>
        public string FullServerName { get; set; }

        public AuthenticationType AuthenticationType { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public string DatabaseName { get; set; }
        public IBardVisualRemotePath TargetRemotePath { get; set; }
        public string TemporaryLocalPath { get; set; }
        public bool ForceFullBackup { get; set; }

        public DateTime? LastBackupTime { get; set; }

        public uint IncrementalBackupsAmountSinceLastFull { get; set; }

        /// <summary>
        /// Always reads 4 and discards writes, so the constructor's assignment and any value passed
        /// in have no effect.
        /// </summary>
        public uint MaxIncrementalBackupsAmount { get => 4; set { } }

        public long? RemoteId { get; set; }

        public bool Compression { get; set; }

        /// <summary>
        /// Stored as a number: the constructor writes 1 for encryption on and 0 for off, and the
        /// copy constructor reads it back as Encrypted == 1, so any other value becomes false.
        /// </summary>
        public long Encrypted { get; set; }
        public bool IsSystemDatabase { get; set; }
        public DateTime? LastBackupStartTime { get => _lastBackupStartTime; set => _lastBackupStartTime = value; }

        public long MultiDbTaskId { get; set; }
        public decimal? LastCheckpointLSN { get; set; }
        public decimal? LastLsnForTransactionLogBackup { get; set; }
        public decimal? CheckpointLsnForDifferentialBackup { get; set; }

        public DatabaseBackupTask(long id, string serverName, string databaseName, AuthenticationType authenticationType, string login, string password, long? scheduleId, IBardVisualRemotePath targetPathOnIBard, string tempLocalPath, DateTime? lastBackupStartTime, DateTime? lastBackupFinishTime, bool forceFullBackup, uint maxIncrementalBackupsAmount, long? remoteId, bool compression, bool encryption, long? credentialsId, long multiDBackupTaskId, decimal? lastCheckpointLsn = 0, decimal? lastLsnForTransactionLogBackup = 0, decimal? checkpointLsnForDifferentialBackup = 0, bool isSystemDatabase = false) {
            if (authenticationType == AuthenticationType.SqlServer) {
                // With SQL Server authentication, at least one of credentialsId, login or password
                // must be present, and only all three missing throws. For example,
                // CreateNewBackupTask with SqlServer and a null credentialsId throws here.
                if (!credentialsId.HasValue && login == null && password == null) {
                    throw new ArgumentException("Null value: credentialsId");
                }
            }

            BackupTaskId = id;
            // DatabaseName, Server, TargetRemotePath and TemporaryLocalPath must be non-null, or
            // ArgumentNullException is thrown partway through construction.
            DatabaseName = databaseName ?? throw new ArgumentNullException("Null value: databaseName");
            ForceFullBackup = forceFullBackup;
            // The stored last backup time is the finish time; the start time goes to
            // LastBackupStartTime below.
            LastBackupTime = lastBackupFinishTime;
            Login = login;
            Password = password;
            ScheduleId = scheduleId;
            Server = serverName ?? throw new ArgumentNullException("Null value: serverName");
            TargetRemotePath = targetPathOnIBard ?? throw new ArgumentNullException("Null value: targetPathOnIBard");
            TemporaryLocalPath = tempLocalPath ?? throw new ArgumentNullException("Null value: tempLocalPath");
            AuthenticationType = authenticationType;
            MaxIncrementalBackupsAmount = maxIncrementalBackupsAmount;
            // Every new task starts its incremental count at zero, and the copy constructor
            // overwrites it with the source's count afterwards.
            IncrementalBackupsAmountSinceLastFull = 0;
            RemoteId = remoteId;
            Compression = compression;
            LastBackupStartTime = lastBackupStartTime;
            Encrypted = encryption ? 1 : 0;
            CredentialsId = credentialsId;
            // The LSN parameters default to 0, not null, when they are left out; an explicit null
            // still stores null.
            LastCheckpointLSN = lastCheckpointLsn;
            LastLsnForTransactionLogBackup = lastLsnForTransactionLogBackup;
            CheckpointLsnForDifferentialBackup = checkpointLsnForDifferentialBackup;
            MultiDbTaskId = multiDBackupTaskId;
            IsSystemDatabase = isSystemDatabase;
        }

        /// <summary>
        /// Copies through the full constructor, so the same checks apply: a source with SqlServer
        /// authentication and no credentials throws, and MaxIncrementalBackupsAmount passes through
        /// as 4.
        /// </summary>
        public DatabaseBackupTask (IDatabaseBackupTask task)
            :this(task.BackupTaskId,
                 task.Server,
                 task.DatabaseName,
                 task.AuthenticationType,
                 task.Login,
                 task.Password,
                 task.ScheduleId,

                 task.TargetRemotePath,
                 task.TemporaryLocalPath,
                 task.LastBackupStartTime,
                 task.LastBackupTime,
                 task.ForceFullBackup,
                 task.MaxIncrementalBackupsAmount,
                 task.RemoteId,
                 task.Compression,
                 task.Encrypted == 1,
                 task.CredentialsId,
                 task.MultiDbTaskId,
                 task.LastCheckpointLSN,
                 task.LastLsnForTransactionLogBackup,
                 task.CheckpointLsnForDifferentialBackup,
                 task.IsSystemDatabase
             ) {
            IncrementalBackupsAmountSinceLastFull = task.IncrementalBackupsAmountSinceLastFull;
        }

        public static IDatabaseBackupTask CreateNewBackupTask(
            string serverName,
            string databaseName,
            AuthenticationType authenticationType,
            IBardVisualRemotePath targetPathOnIBard,
            string tempLocalPath,
            uint maxIncrementalBackups,
            bool compression, bool encryption, long? credentialsId, long multiDbTaskId,
            bool isSystemDatabase
        ) {
            // Compression, encryption and the system-database flag pass straight through;
            // maxIncrementalBackups is handed on, but MaxIncrementalBackupsAmount will still read
            // 4.
            return new DatabaseBackupTask(
                NoIdValue,
                serverName,
                databaseName,
                authenticationType,
                null,
                null,
                DBBackupScheduleData.DefaultId,
                targetPathOnIBard,
                tempLocalPath,
                null,
                null,
                true,
                maxIncrementalBackups,
                null,
                compression,
                encryption,
                credentialsId,
                multiDbTaskId,
                decimal.Zero,
                decimal.Zero,
                decimal.Zero,
                isSystemDatabase
            );
        }
    }
}
