/*
 * Body for creating a database backup schedule: name, flags and four trigger lists, one per backup
 * kind.
 */
using Schedules.AppTriggers;
using Schedules.Schedules;
using System.Collections.Generic;

namespace Communication.BackupTasks.Models
{
  public class BackupTasksAddDatabaseScheduleRequest
  {
    /// <summary>
    /// Kept as a nullable long, unlike the update request, where the id is a Guid.
    /// </summary>
    public long? Id { get; set; }
    public string Name { get; set; }
    public bool RunTaskAfterBreak { get; set; }
    public bool IsAdvancedSchedule { get; set; }
    public bool IsDefaultSchedule { get; set; }
    /// <summary>
    /// Copied straight from the schedule without range checks, along with the alternating-backup
    /// triggers.
    /// </summary>
    public int AlternatingBackupDifferentialCopies { get; set; }
    public List<Trigger> FullBackupTriggers { get; set; }
    public List<Trigger> DifferentialBackupTriggers { get; set; }
    public List<Trigger> AlternatingBackupTriggers { get; set; }
    public List<Trigger> TransactionalBackupTriggers { get; set; }

    /// <summary>
    /// Every field except the default flag comes from the schedule, and the trigger lists are
    /// shared by reference rather than copied. The default flag comes only from the argument, so a
    /// value held by the schedule itself is never used here.
    /// </summary>
    public BackupTasksAddDatabaseScheduleRequest(DatabaseSchedule databaseSchedule, bool isDefaultSchedule)
    {
      Id = databaseSchedule.Id;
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
