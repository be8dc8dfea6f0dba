/*
 * Five trigger kinds, one for each class that ITriggerVisitor visits.
 */
namespace CoreStructure.TaskScheduler
{
    public enum TriggerType
    {
        Daily,
        Weekly,
        Monthly,
        OnIdle,
        MonthlyDaysOfWeek
    }
}
