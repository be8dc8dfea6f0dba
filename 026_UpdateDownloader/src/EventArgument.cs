/*
 * Carries the outcome of an update run to UpdateDownloaded subscribers: the kind of update,
 * whether it was deferred, downloaded now or supported, the installer's exit code, and the
 * cancellation token in force.
 */
using System;
using System.Threading;

namespace UpdateDownloader
{
    public class EventArgument : EventArgs
    {
        public bool IsInstaller { get; set; }

        public bool Deferred { get; set; }

        public bool DownloadedNow { get; set; }

        public bool IsSupported { get; set; }

        public int InstallerExitCode { get; set; }

        public CancellationToken Token { get; set; }

        /// <summary>
        /// Leaves InstallerExitCode at 0, which is also what is reported when no installer ran.
        /// </summary>
        public EventArgument(bool isInstaller, bool deferred, bool downloadedNow, bool isSupported, CancellationToken token)
            : this(isInstaller, deferred, downloadedNow, isSupported, 0, token)
        {
        }

        public EventArgument(bool isInstaller, bool deferred, bool downloadedNow, bool isSupported, int installerExitCode, CancellationToken token)
        {
            IsInstaller = isInstaller;
            Deferred = deferred;
            DownloadedNow = downloadedNow;
            IsSupported = isSupported;
            InstallerExitCode = installerExitCode;
            Token = token;
        }

        public EventArgument() { }
    }
}
