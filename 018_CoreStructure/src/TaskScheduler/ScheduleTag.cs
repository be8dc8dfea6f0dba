/*
 * Lowercase string tags for optimal, weekly and often schedules.
 */
namespace CoreStructure.TaskScheduler
{
    public static class ScheduleTag
    {
        public const string Optimal = "optimal";
        public const string Weekly = "weekly";
        public const string Often = "often";
    }
}
