/*
 * Session over INetworkSessionV2 that performs IRemoteActionV2 actions and raises
 * RemoteActionEnded.
 */
using System;
using RSyncLib;

namespace CoreStructure.RemoteCommunication.Rsync
{
    public interface IRemoteActionSessionV2 : INetworkSessionV2
    {
        void PerformAction(IRemoteActionV2 remoteAction);
        event EventHandler<RemoteActionEndedEventArgs> RemoteActionEnded;
    }
}
