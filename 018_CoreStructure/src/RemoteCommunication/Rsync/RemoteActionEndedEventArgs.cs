/*
 * Event data for the end of a remote action: any failure, the user's decision, and whether the
 * remote host still responds.
 */
using System;

namespace CoreStructure.RemoteCommunication.Rsync
{
    public class RemoteActionEndedEventArgs : EventArgs
    {
        public bool UserDecision { get; }
        public bool IsRemoteHostAlive { get; }
        public Exception InnerException { get; }

        public RemoteActionEndedEventArgs(Exception innerException, bool userDecision, bool remoteHostAlive) 
        {
            IsRemoteHostAlive = remoteHostAlive;
            InnerException = innerException;
            UserDecision = userDecision;
        }
        /// <summary>
        /// Normal completion: no inner exception, UserDecision false, and the host still reported
        /// alive.
        /// </summary>
        public RemoteActionEndedEventArgs()
        {
            IsRemoteHostAlive = true;
        }
    }
}
