/*
 * Shared base for schedule responses. Type is abstract, so each subclass declares its own
 * ScheduleType property.
 */
using System;
using Schedules.Enums;

namespace CoreStructure.HighLevelLogic.Schedules
{
  public abstract class ScheduleResponse
  {
    public Guid Id { get; set; }
    public string Name { get; set; }
    public abstract ScheduleType Type { get; set; }
    public int TaskCount { get; set; }
    public bool RunTaskAfterBreak { get; set; }
    public bool IsAdvancedSchedule { get; set; }
  }
}
