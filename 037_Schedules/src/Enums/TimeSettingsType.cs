/*
 * The kinds of time setting, with implicit int values 0 through 3.
 */
namespace Schedules.Enums
{
    public enum TimeSettingsType : int
    {
        BeginTime,
        IntervalMinutes,
        RepeatInterval,
        IntervalActionLimit
    }
}
