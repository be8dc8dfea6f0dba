/*
 * Common name, task type and backup subtype for the tasks listed under a schedule.
 */
using CoreStructure.ApiContracts.ApiResponses;

namespace CoreStructure.HighLevelLogic.Schedules
{
  public class TaskForScheduleBase
  {
    public string Name { get; set; }
    public TaskTypeEnum Type { get; set; }
    public BackupSubtypeEnum SpecificType { get; set; }
  }
}
