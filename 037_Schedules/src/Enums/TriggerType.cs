/*
 * The kinds of trigger. WeeklyTrigger.Type returns Weekly, whose value is 1.
 */
namespace Schedules.Enums
{
    public enum TriggerType : int
    {
        Daily,
        Weekly,
        Monthly,
        Events
    }
}
