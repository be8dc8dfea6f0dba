/*
 * Implements the sender interface by writing each given activity into local storage with
 * AddOrOverwrite, one at a time in list order. The single-activity overload wraps its argument in
 * a one-item list and delegates.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ActivitiesImpl
{
    public class ActivitySender<T> : Activities.IActivitySender<T> where T : Activities.IActivity
    {
        private readonly Activities.IActivitiesLocalStorage<T> _storage;
        private readonly Activities.IActivityBackendInformation<T> _backendInformation;


        public ActivitySender(Activities.IActivityBackendInformation<T> backendInformation,
            Activities.IActivitiesLocalStorage<T> storage)
        {
            _backendInformation = backendInformation;
            _storage = storage;
        }


        public Task SendToBackendOrStoreLocallyForFutureSend(T activity, CancellationToken cancellationToken)
        {
            return SendToBackendOrStoreLocallyForFutureSend(new List<T>() {activity}, cancellationToken);
        }

        public async Task SendToBackendOrStoreLocallyForFutureSend(IList<T> activities, CancellationToken cancellationToken)
        {
            // Each write waits for the previous one, and a failure stops the loop with earlier
            // activities already stored. With FileActivityStorage, every call rewrites the whole
            // file, so n activities cost n full rewrites.
            foreach (T activity in activities)
            {
                await _storage.AddOrOverwrite(activity, cancellationToken);
            }
        }
    }
}
