/*
 * Converts backup tasks between the stored BackupTasks row, which keeps most values as strings or
 * integers, and the engine's DatabaseBackupTask. Absent values are written as sentinels and turned
 * back into nulls on read: zero for ScheduleId and the remote id, and an empty or null string for
 * times, paths and LSNs. Times are written in the round-trip "o" format and parsed with
 * RoundtripKind, so a DateTime keeps its kind across a write and a read. The two directions are
 * not exact inverses for every field.
 */
using System;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using GarraNia.Paths;
using MSSqlServerBackup.BackupConfiguration;
using SynchDb.Models;

namespace SynchDb.DomainReposities.BackupConfiguration.Mappers
{
    public class BackupTasksMapper
    {
        public BackupTasks MapToBackupTasks(IDatabaseBackupTask databaseBackupTask)
        {
            // A null ScheduleId or RemoteId is stored as 0, and MapToDatabaseBackupTask turns 0
            // back into null, so a real id of 0 would read back as null. The authentication type
            // is stored as its enum name. CredentialsId is converted from the model's value to
            // int?. The LSNs are stored through decimal's ToString.
            var backupTask = new BackupTasks
            {
                Id = databaseBackupTask.BackupTaskId,
                ScheduleId = databaseBackupTask.ScheduleId ?? 0,
                Server = databaseBackupTask.Server,
                LoginAuthorization = databaseBackupTask.AuthenticationType.ToString(),
                Login = databaseBackupTask.Login,
                Password = databaseBackupTask.Password,
                DatabaseName = databaseBackupTask.DatabaseName,
                IbardPath = databaseBackupTask.TargetRemotePath?.ToString(),
                TempPath = databaseBackupTask.TemporaryLocalPath,
                ForceFullBackup = databaseBackupTask.ForceFullBackup,
                LastBackupTime = databaseBackupTask.LastBackupTime?.ToString("o"),
                IncrementalBackups = databaseBackupTask.IncrementalBackupsAmountSinceLastFull,
                MaxIncrementalBackups = databaseBackupTask.MaxIncrementalBackupsAmount,
                BackupInfoIdOnServer = databaseBackupTask.RemoteId ?? 0,
                LastFullBackupFileId = null,
                Compression = databaseBackupTask.Compression ? 1 : 0,
                LastBackupStartTime = databaseBackupTask.LastBackupStartTime?.ToString("o"),
                Encrypt = databaseBackupTask.Encrypted,
                UseServerSchedule = "false",
                CredentialsId = (int?)databaseBackupTask.CredentialsId,
                LastCheckpointLsn = databaseBackupTask.LastCheckpointLSN?.ToString(),
                LastLsnForTransactionLogBackup = databaseBackupTask.LastLsnForTransactionLogBackup?.ToString(),
                CheckpointLsnForDifferentialBackup = databaseBackupTask.CheckpointLsnForDifferentialBackup?.ToString(),
                MultiDbTaskId = databaseBackupTask.MultiDbTaskId,
                IsSystemDatabase = databaseBackupTask.IsSystemDatabase
            };

            return backupTask;
        }

        public DatabaseBackupTask MapToDatabaseBackupTask(BackupTasks backupTask)
        {
            // An unrecognised LoginAuthorization string falls back to the enum's default instead
            // of throwing. An empty IbardPath gives a null TargetRemotePath; otherwise the path is
            // wrapped with IBardVisualRemotePath.Wrap. The counts are cast to uint, and
            // Compression is true only for the stored value 1. A null MultiDbTaskId is read as 0.
            // LastFullBackupFileId and UseServerSchedule are not read. Example: ScheduleId 0 in
            // the row gives null, and 12 gives 12. A malformed time or LSN string makes Parse
            // throw FormatException.
            var databaseBackupTask = new DatabaseBackupTask
            {
                BackupTaskId = backupTask.Id,
                ScheduleId = backupTask.ScheduleId != 0 ? backupTask.ScheduleId : null,
                Server = backupTask.Server,
                AuthenticationType = Enum.TryParse(backupTask.LoginAuthorization, out AuthenticationType authenticationType) ? authenticationType : default(AuthenticationType),
                Login = backupTask.Login,
                Password = backupTask.Password,
                DatabaseName = backupTask.DatabaseName,
                TargetRemotePath = !string.IsNullOrEmpty(backupTask.IbardPath) ? IBardVisualRemotePath.Wrap(backupTask.IbardPath) : null,
                TemporaryLocalPath = backupTask.TempPath,
                ForceFullBackup = backupTask.ForceFullBackup,
                LastBackupTime = string.IsNullOrEmpty(backupTask.LastBackupTime)
                    ? null
                    : DateTime.Parse(backupTask.LastBackupTime, null, System.Globalization.DateTimeStyles.RoundtripKind),
                IncrementalBackupsAmountSinceLastFull = (uint)backupTask.IncrementalBackups,
                MaxIncrementalBackupsAmount = (uint)backupTask.MaxIncrementalBackups,
                RemoteId = backupTask.BackupInfoIdOnServer != 0 ? backupTask.BackupInfoIdOnServer : null,
                
                Compression = backupTask.Compression == 1,
                LastBackupStartTime = string.IsNullOrEmpty(backupTask.LastBackupStartTime)
                    ? null
                    : DateTime.Parse(backupTask.LastBackupStartTime, null, System.Globalization.DateTimeStyles.RoundtripKind),
                    
                Encrypted = backupTask.Encrypt,
                CredentialsId = backupTask.CredentialsId != null ? (long)backupTask.CredentialsId : null,
                LastCheckpointLSN = string.IsNullOrEmpty(backupTask.LastCheckpointLsn) ? null : decimal.Parse(backupTask.LastCheckpointLsn),
                LastLsnForTransactionLogBackup = string.IsNullOrEmpty(backupTask.LastLsnForTransactionLogBackup) ? null : decimal.Parse(backupTask.LastLsnForTransactionLogBackup),
                CheckpointLsnForDifferentialBackup = string.IsNullOrEmpty(backupTask.CheckpointLsnForDifferentialBackup) ? null : decimal.Parse(backupTask.CheckpointLsnForDifferentialBackup),
                MultiDbTaskId = backupTask.MultiDbTaskId ?? 0,
                IsSystemDatabase = backupTask.IsSystemDatabase
            };

            return databaseBackupTask;
        }

    }
}
