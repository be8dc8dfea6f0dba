/*
 * Body reporting that a task has finished, with its outcome, backup files, root issues, optional
 * PostgreSQL settings and a log.
 */
using ApiControllers;
using static ApiControllers.Status;
using StatusOutcome = ApiControllers.Status.StatusOutcome;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using System.Collections.Generic;

namespace Communication.BackupTasks.Models
{
  internal class CompleteTaskRequest
  {
    public string DetailedLog { get; set; } = string.Empty;
    public StatusOutcome Outcome { get; }
    public List<BackupFileInfo> BackupFiles { get; }
    public PostgresConfigApiModel PostgresConfig { get; set; }
    public List<BackupRootIssue> BackupRootIssues { get; set; }
    

    /// <summary>
    /// Null inputs are normalized here. Missing issues or files become empty lists. A null status
    /// yields the Error outcome. The PostgreSQL settings are assigned only when supplied and
    /// otherwise stay null.
    /// </summary>
    public CompleteTaskRequest(Status state, List<BackupRootIssue>? backupRootIssues, List<BackupFileInfo>? backupFileInfos = null, PostgresConfigApiModel postgresConfigApiModel = null)
    {
      BackupRootIssues = backupRootIssues ?? new List<BackupRootIssue>();

      Outcome = state?.Outcome ?? StatusOutcome.Error;

      BackupFiles = backupFileInfos ?? new List<BackupFileInfo>();

      if (postgresConfigApiModel is not null)
      {
        PostgresConfig = postgresConfigApiModel;
      }
    }
  }
}
