/*
 * Declares checkpoint LSN checks for differential and transaction-log backups, plus a log-chain
 * integrity check. The LSN inputs are nullable decimals, and the server is passed by name as a
 * string.
 */
namespace MSSqlServerBackup.MSSqlServerDbFacade.Interfaces;

public interface IBackupIntegrityValidator
{
    void VerifyLastCheckpointForDifferentialBackup(decimal? lastCheckpointLsn, string databaseName, string server);
    void VerifyLastCheckpointAndRecoveryModelForTransactionalLogBackup(decimal? lastCheckpointLsn, string databaseName, string server);

    void VerifyTransactionalLogBackupIntegrity(decimal? lastLsnForTransactionLogBackup,
        decimal? checkpointLsnForDifferentialBackup, decimal? fullCheckpointLsn, string databaseName, string server, long backupTaskRemoteId);
}
