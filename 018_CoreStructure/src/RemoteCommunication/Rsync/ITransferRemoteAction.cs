/*
 * V2 action for transfers, adding float progress and bitrate, a ProgressChanged event and Cancel.
 */
using System;

namespace CoreStructure.RemoteCommunication.Rsync
{
    public interface ITransferRemoteAction : IRemoteActionV2
    {
        float Progress { get; }
        float Bitrate { get; }

        event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        void Cancel();
    }
}
