/*
 * Body for creating a file backup schedule from a FileSchedule and a default-schedule flag.
 */
using Schedules.AppTriggers;
using Schedules.Schedules;
using System.Collections.Generic;

namespace Communication.BackupTasks.Models
{
  public class BackupTasksAddFileScheduleRequest
  {
    public string Name { get; set; }
    public List<Trigger> Triggers { get; set; }
    public bool RunTaskAfterBreak { get; set; }
    public bool IsAdvancedSchedule { get; set; }
    public bool IsDefaultSchedule { get; set; }

    /// <summary>
    /// The trigger list is shared with the schedule, and the default flag comes from the argument,
    /// not the schedule.
    /// </summary>
    public BackupTasksAddFileScheduleRequest(FileSchedule fileSchedule, bool isDefaultSchedule)
    {
      Name = fileSchedule.Name;
      Triggers = fileSchedule.Triggers;
      RunTaskAfterBreak = fileSchedule.RunTaskAfterBreak;
      IsAdvancedSchedule = fileSchedule.IsAdvancedSchedule;
      IsDefaultSchedule = isDefaultSchedule;
    }
  }
}
