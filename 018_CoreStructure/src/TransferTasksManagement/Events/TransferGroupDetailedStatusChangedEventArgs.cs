/*
 * Event data carrying one detailed status for a transfer group. The constructor sets it once, and
 * handlers can only read it.
 */
using System;

namespace CoreStructure.TransferTasksManagement.Events
{
    [Serializable]
    public class TransferGroupDetailedStatusChangedEventArgs : EventArgs
    {
        public TransferGroupDetailedStatus DetailedStatus { get; private set; }

        public TransferGroupDetailedStatusChangedEventArgs(TransferGroupDetailedStatus detailedStatus)
        {
            DetailedStatus = detailedStatus;
        }
    }
}
