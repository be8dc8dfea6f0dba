/*
 * Contract for a local store of activities, generic over the activity type, with async
 * add-or-overwrite, removal by key and a read of everything stored.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Activities
{
    public interface IActivitiesLocalStorage<T> where T : IActivity
    {
        Task AddOrOverwrite(T activity, CancellationToken cancellationToken);

        Task EnsureRemoved(Guid activityKey, CancellationToken cancellationToken);

        Task<IList<T>> GetAllActivities(CancellationToken cancellationToken);
    }
}
