/*
 * Contract for a long-running async loop that checks local activities until the stopping token is
 * cancelled.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Activities
{
    public interface ILocalActivityPeriodicChecker<T> where T : IActivity
    {
        Task Serve(CancellationToken stoppingToken);
    }
}
