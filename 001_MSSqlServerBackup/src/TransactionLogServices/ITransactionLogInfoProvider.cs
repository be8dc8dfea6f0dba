using CoreStructure.MSSqlServerBackup;

namespace MSSqlServerBackup.TransactionLogServices;

public interface ITransactionLogInfoProvider
{
    /// <summary>
    /// Retrieves the transaction log inheritance data associated with the specified backup task ID
    /// and removes the entry.
    /// </summary>
    /// <param name="backupTaskRemoteId">The unique identifier of the backup task.</param>
    /// <returns>
    /// The <see cref="TransactionLogBackupInheritance"/> if found; otherwise, <c>null</c>.
    /// </returns>
    TransactionLogBackupInheritance TryGetAndRemove(long backupTaskRemoteId);

    /// <summary>
    /// Adds or replaces the transaction log inheritance data for the given backup task ID.
    /// </summary>
    /// <param name="backupTaskRemoteId">The unique identifier of the backup task.</param>
    /// <param name="transactionLogBackupInheritance">The transaction log inheritance to store.</param>
    void Add(long backupTaskRemoteId, TransactionLogBackupInheritance transactionLogBackupInheritance);
}
