/*
 * Compares LSNs the caller kept from earlier backups with the backup history in
 * msdb.dbo.backupset, before a differential or transaction log backup. Each check runs its own
 * query on a new Windows-authenticated connection to msdb. If a query fails for any reason, the
 * check returns without throwing, so the backup is not blocked, while a mismatch throws a
 * backup-specific exception. The log check also works out which earlier backups the new log backup
 * follows from, and records that with the transaction log info provider under the task's remote
 * id.
 */
using System;
using System.Data.SqlClient;
using CoreStructure.MSSqlServerBackup;
using MSSqlServerBackup.Exceptions;
using MSSqlServerBackup.MSSqlServerDbFacade.Interfaces;
using MSSqlServerBackup.TransactionLogServices;

namespace MSSqlServerBackup.MSSqlServerDbFacade.Validators
{
    public class BackupIntegrityValidator : IBackupIntegrityValidator
    {
        private readonly ITransactionLogInfoProvider _transactionLogInfoProvider;

        public BackupIntegrityValidator(ITransactionLogInfoProvider transactionLogInfoProvider)
        {
            _transactionLogInfoProvider = transactionLogInfoProvider;
        }

        private static string GetConnectionString(string server) => $"Server={server}; Database=msdb; Trusted_Connection=Yes";

        private static class BackupsetConstants
        {
            public const string FullBackup = "D";
            public const string DifferentialBackup = "I";
            public const string TransactionLogBackup = "L";
            public const string LastLsn = "last_lsn";
            public const string CheckpointLsn = "checkpoint_lsn";
            public const string DatabaseBackupLsn = "database_backup_lsn";
            public const string RecoveryModel = "recovery_model";
            public const string RecoveryModelFull = "FULL";
            public const string RecoveryModelBulkLogged = "BULK-LOGGED";
        }

        private static string CreateQuery(string databaseName, string backupType, string lsnType, string additionalWhereCondition = null, string additionalAttribute = null)
        {
            string attributes = lsnType ?? "";
            if(additionalAttribute != null) attributes += $", {additionalAttribute}";

            string whereCondition = $"type = '{backupType}' AND database_name = @databaseName AND is_copy_only = '0'";
            if(additionalWhereCondition != null) whereCondition += $" AND {additionalWhereCondition}";

            return $"SELECT TOP 1 {attributes} FROM [msdb].dbo.backupset WHERE {whereCondition} ORDER BY {lsnType} DESC;";
        }

        /// <summary>
        /// Returns true only when sqlQueryAction completed. Every exception, whether from opening
        /// the connection, running the query or converting values inside the action, yields false.
        /// A null database name is bound as an empty string.
        /// </summary>
        private static bool ExecuteSqlQuery(string query, string databaseName, string server, Action<SqlCommand> sqlQueryAction)
        {
            try
            {
                using(var connection = new SqlConnection(GetConnectionString(server)))
                {
                    try
                    {
                        connection.Open();

                        var sqlCommand = new SqlCommand(query, connection);
                        sqlCommand.Parameters.AddWithValue("@databaseName", databaseName ?? string.Empty);
                        sqlQueryAction(sqlCommand);
                        return true;
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
            }
            catch(SqlException)
            {
                return false;
            }
            catch(Exception)
            {
                return false;
            }
        }

        public void VerifyLastCheckpointForDifferentialBackup(decimal? lastCheckpointLsn, string databaseName, string server)
        {
            decimal checkpointLsn;
            string query = CreateQuery(databaseName, BackupsetConstants.FullBackup, BackupsetConstants.CheckpointLsn);
            checkpointLsn = default;

            bool isSucceeded = ExecuteSqlQuery(query, databaseName, server, cmd =>
            {
                // ExecuteScalar gives null when no full backup row exists, and
                // Convert.ToDecimal(null) is 0, so a non-zero local value then throws. A DBNull
                // makes Convert throw, and the check is skipped.
                checkpointLsn = Convert.ToDecimal(cmd.ExecuteScalar());
            });

            if(!isSucceeded) return;

            // A null local LSN skips the comparison.
            if(lastCheckpointLsn != null && lastCheckpointLsn.Value != checkpointLsn)
                throw new DifferentialBackupFailedException($"Last checkpoint lsn from local db ({lastCheckpointLsn.Value}) is not equal checkpoint lsn from server ({checkpointLsn})");
        }

        public void VerifyLastCheckpointAndRecoveryModelForTransactionalLogBackup(decimal? lastCheckpointLsn, string databaseName, string server)
        {
            decimal checkpointLsn;
            string query = CreateQuery(databaseName, BackupsetConstants.FullBackup, BackupsetConstants.CheckpointLsn, null, BackupsetConstants.RecoveryModel);
            checkpointLsn = default;
            string recoveryModel = null;

            bool isSucceeded = ExecuteSqlQuery(query, databaseName, server, cmd =>
            {
                using(SqlDataReader rdr = cmd.ExecuteReader())
                {
                    // TOP 1 returns at most one row. With no row, the LSN stays 0 and
                    // recoveryModel stays null.
                    while(rdr.Read())
                    {
                        checkpointLsn = Convert.ToDecimal(rdr[0]);
                        recoveryModel = Convert.ToString(rdr[1]);
                    }
                }
            });

            if(!isSucceeded) return;

            if(lastCheckpointLsn != null && lastCheckpointLsn.Value != checkpointLsn)
                throw new TransactionLogMissingLastFullBackupException($"Last checkpoint lsn from local db ({lastCheckpointLsn.Value}) is not equal checkpoint lsn from server ({checkpointLsn})");

            // Runs after the LSN check and also rejects a null model, so "SIMPLE" and a missing
            // full backup row both throw here.
            if(recoveryModel != BackupsetConstants.RecoveryModelFull && recoveryModel != BackupsetConstants.RecoveryModelBulkLogged)
                throw new TransactionLogLastFullBackupIncorrectFormatException("Recovery model is incorrect - " + recoveryModel);
        }

        public void VerifyTransactionalLogBackupIntegrity( 
            decimal? lastLsnForTransactionLogBackup, decimal? checkpointLsnForDifferentialBackup, 
            decimal? fullCheckpointLsn, string databaseName, string server, long backupTaskRemoteId)
        {
            decimal lastLsnForTransactionLog;
            decimal checkpointLsnForTransactionLog;
            // Newest log backup taken on top of the full backup whose checkpoint LSN the caller
            // gave, reading its last and checkpoint LSNs; both stay 0 when there is none.
            string query = CreateQuery(databaseName, BackupsetConstants.TransactionLogBackup, BackupsetConstants.LastLsn, $"{BackupsetConstants.DatabaseBackupLsn} = {fullCheckpointLsn}", BackupsetConstants.CheckpointLsn);
            lastLsnForTransactionLog = default;
            checkpointLsnForTransactionLog = default;

            bool isSucceeded = ExecuteSqlQuery(query, databaseName, server, cmd =>
            {
                using (SqlDataReader rdr = cmd.ExecuteReader())
                {
                    while(rdr.Read())
                    {
                        lastLsnForTransactionLog = Convert.ToDecimal(rdr[0]);
                        checkpointLsnForTransactionLog = Convert.ToDecimal(rdr[1]);
                    }
                }
            });

            if(!isSucceeded) return;

            decimal checkpointLsnForDifferential;
            // Newest differential on the same full backup; a null from ExecuteScalar becomes 0.
            query = CreateQuery(databaseName, BackupsetConstants.DifferentialBackup, BackupsetConstants.CheckpointLsn, $"{BackupsetConstants.DatabaseBackupLsn} = {fullCheckpointLsn}");
            checkpointLsnForDifferential = default;

            isSucceeded = ExecuteSqlQuery(query, databaseName, server, cmd =>
            {
                checkpointLsnForDifferential = Convert.ToDecimal(cmd.ExecuteScalar());
            });

            if(!isSucceeded) return;

            var inheritance = new TransactionLogBackupInheritance();

            // Example: a server last_lsn of 5000 equal to the local 5000 means the chain continues
            // from the last log backup. A null local value never compares equal.
            if(lastLsnForTransactionLog != 0 && lastLsnForTransactionLog == lastLsnForTransactionLogBackup)
                inheritance.InheritsFromLastTransactionLogBackup = true;

            // No log backup exists on this full backup yet, so the chain starts from the full
            // backup.
            if(lastLsnForTransactionLog == 0)
                inheritance.InheritsFromLastFullBackup = true;

            // A differential counts only if it matches the local one and is newer than the last
            // log backup's checkpoint; e.g. differential 7000, local 7000, log checkpoint 6000.
            // More than one flag can be set.
            if(checkpointLsnForDifferential != 0 && checkpointLsnForDifferential == checkpointLsnForDifferentialBackup && checkpointLsnForDifferential > checkpointLsnForTransactionLog)
                inheritance.InheritsFromLastDifferentialBackup = true;

            if(!inheritance.CheckIfAnyInheritanceExist())
                throw new TransactionLogIntegrityFailureException();

            // Reached only when CheckIfAnyInheritanceExist returned true.
            _transactionLogInfoProvider.Add(backupTaskRemoteId, inheritance);
        }
    }
}
