/*
 * Minimal store contract that only persists a Schedule.
 */
namespace CoreStructure.TaskScheduler
{
    public interface ISchedulesStore
    {
        void Persist(Schedule schedule);
    }
}
