/*
 * Two default schedule kinds, with Files as 0 and Database as 1.
 */
namespace CoreStructure.TaskScheduler
{
    public enum DefaultSchedule
    {
        Files = 0,
        Database = 1,
    }
}
