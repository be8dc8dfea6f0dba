/*
 * Event data giving a count of bytes received, fixed when the object is constructed.
 */
using System;

namespace RSyncLib.Events
{
    public class DataReceivedEventArgs : EventArgs
    {
        public long BytesReceived { get; private set; }

        public DataReceivedEventArgs(long bytesReceived)
        {
            BytesReceived = bytesReceived;
        }
    }
}
