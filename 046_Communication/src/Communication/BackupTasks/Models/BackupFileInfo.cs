/*
 * Pairs a backup file's remote id with optional transaction-log inheritance data.
 */
using CoreStructure.MSSqlServerBackup;

namespace Communication.BackupTasks.Models
{
  public class BackupFileInfo
  {
    public long Id { get; private set; }
    public TransactionLogBackupInheritance TransactionLogBackupInheritance { get; private set; }

    /// <summary>
    /// The inheritance argument defaults to null, so callers may pass only the id.
    /// </summary>
    public BackupFileInfo(long fileRemoteId, TransactionLogBackupInheritance transactionLogBackupInheritance = null)
    {
      Id = fileRemoteId;
      TransactionLogBackupInheritance = transactionLogBackupInheritance;
    }
  }
}
