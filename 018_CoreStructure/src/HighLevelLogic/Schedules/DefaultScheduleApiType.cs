/*
 * Six schedule presets, valued 0 to 5 in declared order.
 */
namespace CoreStructure.HighLevelLogic.Schedules
{
    public enum DefaultScheduleApiType
    {
        Often,
        Optimal,
        Weekly,
        Normal,
        None,
        ApiService
    }
}
