/*
 * Event data saying whether the remote connection is alive. The value is fixed at construction and
 * cannot change.
 */
using System;

namespace CoreStructure.RemoteCommunication
{
    public class RemoteConnectionStateChangedEventArgs: EventArgs
    {
        private readonly bool _isAlive;

        public bool IsAlive
        {
            get { return _isAlive;}
        }

        public RemoteConnectionStateChangedEventArgs(bool isAlive)
        {
            _isAlive = isAlive;
        }
    }
}
