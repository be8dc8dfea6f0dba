/*
 * Four kinds of trigger timing setting, valued 0 to 3 by order.
 */
namespace CoreStructure.HighLevelLogic.Schedules
{
    public enum TriggerTimeSettingsType
    {
        BeginTime,
        IntervalMinutes,
        RepeatInterval,
        IntervalActionLimit
    }
}
