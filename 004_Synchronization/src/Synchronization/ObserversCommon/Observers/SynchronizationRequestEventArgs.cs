using System;

namespace Synchronization.ObserversCommon.Observers
{
    /// <summary>
    /// Both requests, changes tree and active_synchronization are thrown.
    /// It is not automatically converted to a change tree requests as we need to have handled
    /// the active_synchronization request to obtain the tree.
    /// </summary>
    public class SynchronizationRequestEventArgs : EventArgs
    {
        public ObserversCommon.SynchronizationRequests.ISynchronizationRequest AdditionalRequest
        {
            get;
            private set;
        }

        public SynchronizationRequestEventArgs(ObserversCommon.SynchronizationRequests.ISynchronizationRequest additionalRequest)
        {
            this.AdditionalRequest = additionalRequest;
        }
    }
}
