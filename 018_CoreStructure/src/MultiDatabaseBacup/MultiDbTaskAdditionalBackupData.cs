/*
 * Groups extra data for a multi-database backup task: a ServerInfo model, a Postgres configuration
 * and two local backup paths. The two path strings are get-only and fixed by the constructor,
 * while the server model and the Postgres configuration can be replaced later.
 */
using ApiControllers;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;

namespace CoreStructure.MultiDatabaseBacup
{
  public class MultiDbTaskAdditionalBackupData

  {
    public MultiDbTaskAdditionalBackupData(ServerInfo serverMultiTaskModel, PostgresConfigApiModel postgresConfig, string localBackupFolderName,
      string taskLocalBackupPath)
    {
      ServerMultiTaskModel = serverMultiTaskModel;
      PostgresConfig = postgresConfig;
      LocalBackupFolderName = localBackupFolderName;
      TaskLocalBackupPath = taskLocalBackupPath;
    }

    public ServerInfo ServerMultiTaskModel { get; set; }
    public PostgresConfigApiModel PostgresConfig { get; set; }
    public string LocalBackupFolderName { get; }
    public string TaskLocalBackupPath { get; }
    
  }
}
