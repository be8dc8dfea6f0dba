/*
 * Hands out the sessions that remote actions run in: five kinds of IRemoteActionSession plus a
 * ping session. It carries upload and download rate limits and a Sid string, and reports
 * connection changes through RemoteConnectionStateChanged.
 */
using System;

namespace CoreStructure.RemoteCommunication.Rsync
{
    public interface IRSyncConnector
    {
        string Sid { get; }
        /// <summary>
        /// Write-only, like the download limit, so a value cannot be read back through this
        /// interface.
        /// </summary>
        int UploadLimitInBytesPerSecond { set; }
        int DownloadLimitInBytesPerSecond { set; }
        IRemoteActionSession CreateIBardDownloadRSyncSession();
        IRemoteActionSession CreateIBardUploadRSyncSession();
        IRemoteActionSession CreateSingleActionSession();
        IRemoteActionSession CreateNoTimeoutSingleActionSession();
        IRemoteActionSession CreateReportProgressSession();
        IPingRSyncSession CreatePingSession();
        void ChangeAddress();

        event System.EventHandler<RemoteConnectionStateChangedEventArgs> RemoteConnectionStateChanged;
    }
}
