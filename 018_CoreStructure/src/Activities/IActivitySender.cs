/*
 * Contract for sending a batch of activities to the backend, or keeping them locally so they can
 * be sent later.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Activities
{
    public interface IActivitySender<T>
         where T : IActivity
    {
        Task SendToBackendOrStoreLocallyForFutureSend(IList<T> activity, CancellationToken cancellationToken);
    }
}
