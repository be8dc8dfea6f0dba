/*
 * Database task entry for a schedule, which adds a Guid Id to the shared name and type fields.
 */
using System;

namespace CoreStructure.HighLevelLogic.Schedules
{
  public class DbTaskForSchedule : TaskForScheduleBase
  {
    public Guid Id { get; set; }
  }
}
