/*
 * Event data for a schedule change. It carries next run times keyed by schedule id, a single
 * schedule id, or both.
 */
using System;
using System.Collections.Generic;

namespace CoreStructure.HighLevelLogic
{
  [Serializable]
  public class TaskScheduleChangedEventArgs : EventArgs
  {
    public Dictionary<long, DateTime> SchedulesNextRunTimes { get; }

    public long ScheduleId { get; }

    /// <summary>
    /// ScheduleId stays 0 when this constructor is used.
    /// </summary>
    public TaskScheduleChangedEventArgs(Dictionary<long, DateTime> schedulesNextRunTimes)
    {
      SchedulesNextRunTimes = schedulesNextRunTimes;
    }

    public TaskScheduleChangedEventArgs(Dictionary<long, DateTime> schedulesNextRunTimes, long scheduleId)
    {
      SchedulesNextRunTimes = schedulesNextRunTimes;
      ScheduleId = scheduleId;
    }

    /// <summary>
    /// SchedulesNextRunTimes stays null when this constructor is used.
    /// </summary>
    public TaskScheduleChangedEventArgs(long scheduleId)
    {
      ScheduleId = scheduleId;
    }
  }
}
