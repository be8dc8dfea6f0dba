/*
 * Event data carrying a single long id that is set once in the constructor.
 */
using System;

namespace CoreStructure.RemoteCommunication.Actions.Upload
{
    public class IdAssignedEventArgs : EventArgs
    {
        public long Id { get; }

        public IdAssignedEventArgs(long id)
        {
            Id = id;
        }
    }
}
