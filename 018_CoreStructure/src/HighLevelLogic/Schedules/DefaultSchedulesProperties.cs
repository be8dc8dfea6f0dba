/*
 * Predefined-name flag and tag for default schedules, with the tag kept as a plain string.
 */
namespace CoreStructure.HighLevelLogic.Schedules
{
  public class DefaultSchedulesProperties
  {
    public bool HasPredefinedName { get; set; }
    public string PredefinedScheduleTag { get; set; }
  }
}
