/*
 * Event data with nothing beyond EventArgs; only its type marks the event.
 */
using System;

namespace CoreStructure.TransferTasksManagement
{
    public class SynchronizationLockAcquiredEventArgs : EventArgs
    {
        public SynchronizationLockAcquiredEventArgs()
        {
        }
    }
}
