/*
 * Carries the settings for creating a multi-database backup task. The settings are copied from an
 * AddMultiDbTaskAPIModel, and the type adds two values the model does not supply. The
 * parameterless constructor leaves every settable property at its default, for callers or
 * deserializers that fill it afterwards.
 */
using ApiControllers;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.ApiContracts.ApiRequests.Settings;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;

namespace Communication.BackupTasks
{
  internal class BackupTasksAddMultiDbTaskRequest
  {
    public string Name { get; set; }
    public ServerInfo Server { get; set; }
    public ScopeAPIModel Scope { get; set; }
    /// <summary>
    /// Compression is fixed on: the getter always returns true and nothing can override it.
    /// </summary>
    public bool PackagesCompression => true;
    /// <summary>
    /// Get-only and always 1078, so every request carries the same value regardless of the model.
    /// </summary>
    public int sidid => 1078;
    public bool Encrypted { get; set; }
    public string LocalBackupPath { get; set; }
    public bool DeleteMissingDatabasesFromTask { get; set; }
    public bool DbIntegrityCheck { get; set; }
    public bool DbIsZeroCheck { get; set; }
    public ScheduleAPIModel ScheduleSettings { get; set; }
    public RetentionApiModel Retention { get; set; }
    public DatabaseFilterApiModel Filter { get; set; }
    public NotificationsSettings Notifications { get; set; }
    public string Description { get; set; }
    public TaskSource TaskSource { get; set; }
    /// <summary>
    /// Copies each model setting by reference, so the nested models are shared with the caller's
    /// object. A null model throws at the first access.
    /// </summary>
    public BackupTasksAddMultiDbTaskRequest(AddMultiDbTaskAPIModel model)
    {
      Description = model.Description;
      Encrypted = model.Encrypted;
      Name = model.Name;
      DeleteMissingDatabasesFromTask = model.DeleteMissingDatabasesFromTask;
      Retention = model.Retention;
      ScheduleSettings = model.ScheduleSettings;
      Scope = model.Scope;
      Server = model.Server;
      Filter = model.Filter;
      LocalBackupPath = model.LocalBackupPath;
      DbIntegrityCheck = model.DbIntegrityCheck;
      DbIsZeroCheck = model.DbIsZeroCheck;
      Notifications = model.Notifications;
      TaskSource = model.TaskSource;
    }

    public BackupTasksAddMultiDbTaskRequest()
    {
    }
  }
}
