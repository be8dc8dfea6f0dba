/*
 * Settings for migrating databases, given by numeric id, into a task with a name, scope, retention
 * and options.
 */
using System.Collections.Generic;
using ApiControllers;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;

namespace Communication.BackupTasks.Models
{
  public class TaskMigrationRequest
  {
    public List<long> DatabaseIds { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public ScopeAPIModel Scope { get; set; }
    public RetentionApiModel Retention { get; set; }
    public bool Encrypted { get; set; }
    public bool PackagesCompression { get; set; }
  }
}
