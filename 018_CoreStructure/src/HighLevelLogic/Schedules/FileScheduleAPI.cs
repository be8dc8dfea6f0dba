/*
 * API model for a file backup schedule, holding an id, a name and one list of triggers.
 */
using System;
using System.Collections.Generic;

namespace CoreStructure.HighLevelLogic.Schedules
{
  public class FileScheduleAPI
  {
    public Guid Id { get; set; }
    public string Name { get; set; }
    public List<ScheduleTrigger> Triggers { get; set; }
  }
}
