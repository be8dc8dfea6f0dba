/*
 * Body for updating a database backup schedule, addressed by a Guid id sent inside the body.
 */
using Schedules;
using Schedules.AppTriggers;
using Schedules.Schedules;
using System;
using System.Collections.Generic;

namespace Communication.BackupTasks.Models
{
  public class BackupTasksUpdateDatabaseScheduleRequest
  {
    /// <summary>
    /// Filled from the constructor's id argument, never from the schedule's own Id.
    /// </summary>
    public Guid? Id { get; set; }
    public string Name { get; set; }
    public bool RunTaskAfterBreak { get; set; }
    public bool IsAdvancedSchedule { get; set; }
    /// <summary>
    /// Nullable, so a caller can pass null rather than true or false.
    /// </summary>
    public bool? IsDefaultSchedule { get; set; }
    public int AlternatingBackupDifferentialCopies { get; set; }
    public List<Trigger> FullBackupTriggers { get; set; }
    public List<Trigger> DifferentialBackupTriggers { get; set; }
    public List<Trigger> AlternatingBackupTriggers { get; set; }
    public List<Trigger> TransactionalBackupTriggers { get; set; }

    /// <summary>
    /// Copies the name, alternating copy count, the four trigger lists and the flags from the
    /// schedule, sharing the lists by reference. The id and default flag come only from the
    /// arguments.
    /// </summary>
    public BackupTasksUpdateDatabaseScheduleRequest(DatabaseSchedule databaseSchedule, bool? isDefaultSchedule, Guid id)
    {
      Id = id;
      Name = databaseSchedule.Name;
      AlternatingBackupDifferentialCopies = databaseSchedule.AlternatingBackupDifferentialCopies;
      FullBackupTriggers = databaseSchedule.FullBackupTriggers;
      DifferentialBackupTriggers = databaseSchedule.DifferentialBackupTriggers;
      AlternatingBackupTriggers = databaseSchedule.AlternatingBackupTriggers;
      TransactionalBackupTriggers = databaseSchedule.TransactionalBackupTriggers;
      RunTaskAfterBreak = databaseSchedule.RunTaskAfterBreak;
      IsAdvancedSchedule = databaseSchedule.IsAdvancedSchedule;
      IsDefaultSchedule = isDefaultSchedule;
    }
  }
}
