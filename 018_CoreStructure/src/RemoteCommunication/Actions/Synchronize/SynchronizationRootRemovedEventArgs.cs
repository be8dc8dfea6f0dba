/*
 * Carries a file id and a Sid string, assigned once in the constructor and readable only through
 * get-only properties.
 */
using System;

namespace CoreStructure.RemoteCommunication.Actions.Synchronize
{
    public class SynchronizationRootRemovedEventArgs : EventArgs
    {
        public long FileId { get; }
        public string Sid { get; }

        public SynchronizationRootRemovedEventArgs(long fileId, string sid)
        {
            FileId = fileId;
            Sid = sid;
        }
    }
}
