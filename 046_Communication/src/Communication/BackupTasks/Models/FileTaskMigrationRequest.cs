/*
 * Full settings for migrating a file backup task, including its scope, schedule, retention,
 * filter, specific type and options.
 */
using ApiControllers;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.ApiContracts.ApiResponses;
using System;

namespace Communication.BackupTasks.Models
{
  public class FileTaskMigrationRequest
  {
    /// <summary>
    /// The fully qualified name pins the enum from the ApiResponses namespace.
    /// </summary>
    public CoreStructure.ApiContracts.ApiResponses.BackupTypeEnum Type { get; set; }
    public FilesScopeApiModel Scope { get; set; }
    public ScheduleAPIModel ScheduleSettings { get; set; }
    public RetentionApiModel Retention { get; set; }
    public FileFilterApiModel Filter { get; set; }
    public FileTaskTypeEnum SpecificType { get; set; }
    public long SyncFileId { get; set; }
    public bool PackagesCompression { get; set; }
    public string Name { get; set; }
    public bool Encrypted { get; set; }
    /// <summary>
    /// Nullable, so the flag can also be left unset.
    /// </summary>
    public bool? Vss { get; set; }
    public string Description { get; set; }
  }
}
