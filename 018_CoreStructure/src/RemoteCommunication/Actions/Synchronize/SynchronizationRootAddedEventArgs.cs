/*
 * Immutable event data pairing a long file id with a Sid string, both fixed at construction
 * through get-only properties.
 */
using System;

namespace CoreStructure.RemoteCommunication.Actions.Synchronize
{
    public class SynchronizationRootAddedEventArgs : EventArgs
    {
        public long FileId { get; }
        public string Sid { get; }

        public SynchronizationRootAddedEventArgs(long fileId, string sid)
        {
            FileId = fileId;
            Sid = sid;
        }
    }
}
