/*
 * Disposable session over a PackageOrientedStream, with pause, resume, stop and two break
 * controls, plus an event raised with RemoteActionEndedEventArgs when a remote action ends.
 */
using System;
using RSyncLib;

namespace CoreStructure.RemoteCommunication.Rsync
{
    public interface INetworkSession : IDisposable
    {
        void Break();
        void BreakAndCancelTransfer();

        PackageOrientedStream BaseStream { get; }
        event System.EventHandler<RemoteActionEndedEventArgs> RemoteActionEnded;
        void Pause();
        void Resume();
        void Stop();
    }
}
