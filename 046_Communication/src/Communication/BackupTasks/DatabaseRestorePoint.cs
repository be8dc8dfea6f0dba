/*
 * One database's restore point, listing the full and differential backup files and the transaction
 * log files to apply, plus optional alternative file and PostgreSQL settings.
 */
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using System.Collections.Generic;

namespace Communication.BackupTasks
{
  public class DatabaseRestorePoint
  {
    public long? Id { get; set; }
    public string Name { get; set; }
    public long? Size { get; set; }
    public BackupTypeEnum BackupType { get; set; }
    public BasicFile FullBackupFile { get; set; }
    public BasicFile DifferentialBackupFile { get; set; }
    public List<BasicFile> TransactionLogBackupFiles { get; set; }
    public long? AlternativeBackupRestoreFileId { get; set; }
    public PostgresConfigApiModel PostgresConfig { get; set; }
    public DatabaseRestorePoint()
    {
    }
  }
}
