/*
 * Response model for a database schedule, built from a service get model. The constructor copies
 * the id, name, per-backup trigger lists, type, predefined-name data and flags from the model.
 * TaskCount is the one value it takes from the caller instead.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Schedules.AppTriggers;
using Schedules.Enums;
using Schedules.Schedules;

namespace CoreStructure.HighLevelLogic.Schedules
{
  public class DatabaseScheduleResponse : ScheduleResponse
  {
    /// <summary>
    /// Serialized under the JSON name 'id'. The constructor fills it from model.ApiId and does not
    /// assign the inherited Id.
    /// </summary>
    [JsonProperty("id")] public Guid ApiId { get; set; }

    public int AlternatingBackupDifferentialCopies { get; set; }
    public List<Trigger> FullBackupTriggers { get; set; }
    public List<Trigger> DifferentialBackupTriggers { get; set; }
    public List<Trigger> AlternatingBackupTriggers { get; set; }
    public List<Trigger> TransactionalBackupTriggers { get; set; }
    public override ScheduleType Type { get; set; }

    public bool HasPredefinedName { get; set; }
    public DefaultScheduleApiType? PredefinedScheduleTag { get; set; }

    /// <summary>
    /// Every value except TaskCount comes from the model. TaskCount comes from the caller.
    /// </summary>
    public DatabaseScheduleResponse(DbScheduleServiceGetModel model, int taskCount)
    {
      ApiId = model.ApiId;
      Name = model.Name;
      AlternatingBackupDifferentialCopies = model.AlternatingBackupDifferentialCopies;
      FullBackupTriggers = model.FullBackupTriggers;
      DifferentialBackupTriggers = model.DifferentialBackupTriggers;
      AlternatingBackupTriggers = model.AlternatingBackupTriggers;
      TransactionalBackupTriggers = model.TransactionalBackupTriggers;
      Type = model.Type;
      TaskCount = taskCount;
      HasPredefinedName = model.HasPredefinedName;
      PredefinedScheduleTag = model.PredefinedScheduleTag;
      RunTaskAfterBreak = model.RunTaskAfterBreak;
      IsAdvancedSchedule = model.IsAdvancedSchedule;
    }
  }
}
