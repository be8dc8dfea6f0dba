/*
 * File-schedule version of DatabaseScheduleResponse with a single trigger list. The constructor
 * copies the model's fields and takes TaskCount from the caller.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Schedules.AppTriggers;
using Schedules.Enums;
using Schedules.Schedules;

namespace CoreStructure.HighLevelLogic.Schedules
{
  public class FileScheduleResponse : ScheduleResponse
  {
    /// <summary>
    /// Written as JSON 'id'. The constructor does not set the inherited Id.
    /// </summary>
    [JsonProperty("id")] public Guid ApiId { get; set; }

    public List<Trigger> Triggers { get; set; }
    public override ScheduleType Type { get; set; }

    public bool HasPredefinedName { get; set; }
    public DefaultScheduleApiType? PredefinedScheduleTag { get; set; }

    public FileScheduleResponse(FileScheduleServiceGetModel model, int taskCount)
    {
      ApiId = model.ApiId;
      Name = model.Name;
      Triggers = model.Triggers;
      Type = model.Type;
      TaskCount = taskCount;
      HasPredefinedName = model.HasPredefinedName;
      PredefinedScheduleTag = model.PredefinedScheduleTag;
      RunTaskAfterBreak = model.RunTaskAfterBreak;
      IsAdvancedSchedule = model.IsAdvancedSchedule;
    }
  }
}
