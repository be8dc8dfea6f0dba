/*
 * Tracks rsync connection state: callers can block until the connection is alive, read the flag,
 * and report changes.
 */
using CoreStructure;
using NLog;
using NLog.LayoutRenderers.Wrappers;

namespace BackupManagement
{
    using ILogger = NLog.ILogger;

    public interface IInternetConnectionChronServant
    {
        void WaitUntilConnectionIsAlive();
        bool IsRsyncConnected { get; }
        void InformConnectionChanged(bool rsyncConnectionState);
    }
}
