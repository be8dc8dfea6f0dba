/*
 * Disposable unit of remote work, run by ExecuteAction against an INetworkSession, that exposes
 * float progress and bitrate and a ProgressChanged event.
 */
using System;

namespace CoreStructure.RemoteCommunication.Rsync
{
    public interface IRemoteAction : IDisposable
    {
        float Progress { get; }
        float Bitrate { get; }

        void ExecuteAction(INetworkSession session);
        void PrepareAction();

        event System.EventHandler<ProgressChangedEventArgs> ProgressChanged;
    }
}
