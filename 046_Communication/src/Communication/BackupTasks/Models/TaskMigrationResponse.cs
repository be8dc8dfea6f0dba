/*
 * Result of a task migration: the new task id, a map of numeric database id to string, and the
 * task's settings.
 */
using System;
using System.Collections.Generic;
using ApiControllers;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;

namespace Communication.BackupTasks.Models
{
  public class TaskMigrationResponse
  {
    public Guid Id { get; set; }
    public Dictionary<long, string> Databases { get; set; }
    public string Name { get; set; }
    public ServerInfo Server { get; set; }
    public ScopeAPIModel Scope { get; set; }
    public bool Encrypted { get; set; }
    public ScheduleAPIModel ScheduleSettings { get; set; }
    public RetentionApiModel Retention { get; set; }
  }
}
