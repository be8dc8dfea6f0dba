/*
 * Event data carrying only whether the remote connection is now alive, fixed at construction.
 */
using System;

namespace CoreStructure.RemoteCommunication.Rsync
{
    public class RemoteConnectionStateChangedEventArgs : EventArgs
    {
        public bool IsAlive { get; }
        public RemoteConnectionStateChangedEventArgs(bool isAlive)
        {
            IsAlive = isAlive;
        }

    }
}
