/*
 * Reads every activity held in local storage and hands the whole batch to the sender in one call.
 * The sender decides what happens to that batch.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Activities
{
    public class ActivityBackendTransfer<T> where T : IActivity
    {
        private readonly IActivitiesLocalStorage<T> _storage;
        private readonly IActivitySender<T> _activitySender;


        public ActivityBackendTransfer(IActivitiesLocalStorage<T> storage, IActivitySender<T> activitySender)
        {
            _storage = storage;
            _activitySender = activitySender;
        }


        public async Task TryTransferLocalActivitiesToBackend(CancellationToken cancellationToken)
        {
            var localActivities = await _storage.GetAllActivities(cancellationToken);
            // Skips the sender entirely when storage returns no activities.
            if (localActivities.Any())
            {
                await _activitySender.SendToBackendOrStoreLocallyForFutureSend(localActivities, cancellationToken);
            }
        }
    }

}
