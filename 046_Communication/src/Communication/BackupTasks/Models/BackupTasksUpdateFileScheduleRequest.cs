/*
 * Body for updating a file backup schedule, addressed by a Guid id in the body.
 */
using Schedules;
using Schedules.AppTriggers;
using Schedules.Schedules;
using System;
using System.Collections.Generic;

namespace Communication.BackupTasks.Models
{
  public class BackupTasksUpdateFileScheduleRequest
  {
    public Guid? Id { get; set; }
    public string Name { get; set; }
    public List<Trigger> Triggers { get; set; }
    public bool RunTaskAfterBreak { get; set; }
    public bool IsAdvancedSchedule { get; set; }
    public bool? IsDefaultSchedule { get; set; }

    /// <summary>
    /// The id and nullable default flag come from the arguments; the other fields and the shared
    /// trigger list come from the schedule.
    /// </summary>
    public BackupTasksUpdateFileScheduleRequest(FileSchedule fileSchedule, bool? isDefaultSchedule, Guid id)
    {
      Id = id;
      Name = fileSchedule.Name;
      Triggers = fileSchedule.Triggers;
      RunTaskAfterBreak = fileSchedule.RunTaskAfterBreak;
      IsAdvancedSchedule = fileSchedule.IsAdvancedSchedule;
      IsDefaultSchedule = isDefaultSchedule;
    }
  }
}
