/*
 * File task entry for a schedule, whose Id is a string instead of a Guid.
 */
namespace CoreStructure.HighLevelLogic.Schedules
{
  public class FileTaskForSchedule : TaskForScheduleBase
  {
    public string Id { get; set; }
  }
}
