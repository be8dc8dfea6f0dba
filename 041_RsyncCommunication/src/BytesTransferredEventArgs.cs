/*
 * Carries a byte count as event data; the count is set once in the constructor and cannot change
 * afterward.
 */
using System;

namespace RsyncCommunication
{
    class BytesTransferredEventArgs : EventArgs
    {
        public int BytesTransferredCount
        { get; }

        public BytesTransferredEventArgs(int bytesTransferredCount)
        {
            BytesTransferredCount = bytesTransferredCount;
        }
    }
}
