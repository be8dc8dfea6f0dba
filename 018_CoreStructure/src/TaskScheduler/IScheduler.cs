/*
 * Persists a Schedule asynchronously and yields a long for it.
 */
using System.Threading.Tasks;

namespace CoreStructure.TaskScheduler
{
    public interface IScheduler
    {
        Task<long> Persist(Schedule schedule);
    }
}
