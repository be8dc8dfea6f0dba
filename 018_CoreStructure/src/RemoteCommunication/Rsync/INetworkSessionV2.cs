/*
 * Slimmer disposable session: Create and Close around a PackageOrientedStream.
 */
using System;
using RSyncLib;

namespace CoreStructure.RemoteCommunication.Rsync
{
    public interface INetworkSessionV2 : IDisposable
    {
        void Create();
        void Close();
        PackageOrientedStream BaseStream { get; }
    }
}
