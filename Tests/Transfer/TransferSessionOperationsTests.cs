/*
 * Runs the upload and download transfer session controllers against fake sessions to check which
 * of pause, resume and stop they offer. Operations gives a controller a new fake session and a
 * paused flag, then asks for its operations. One controller is reused across cases, and each call
 * overwrites the state the previous call set. The fakes carry only idle and connection state;
 * their other members do nothing, return empty values or throw NotSupportedException.
 */
using System;
using BackupManagement.TransferTaskManagement;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.TransferTasksManagement;
using Xunit;

namespace Tests.Transfer
{
    public class TransferSessionOperationsTests
    {
        /// <summary>
        /// IsPaused here is always false, so in these tests the paused state is set on the
        /// controller, not the session.
        /// </summary>
        class Session : ITransferSession
        {
            public bool Idle { get; set; }
            public bool IsConnectionAlive { get; set; }
            public bool IsPaused => false;
            public void Pause() { }
            public void Resume() { }
            public void Stop() { }
            public void ResetTransferSessionStatistics() { }
            public IAvailableOperationsInfo GetAvailableOperations() => throw new NotSupportedException();
            public ITransferTask CurrentTaskInfo => null;
            public TransferSessionStatistics CurrentStatistics => default;
            public int TaskLeft => 0;
            public event EventHandler<TransferTasksAddedEventArgs> TasksAdded { add { } remove { } }
        }

        /// <summary>
        /// Connector that does nothing: its bandwidth limits are discarded, and every session
        /// factory throws NotSupportedException.
        /// </summary>
        class Connector : IRSyncConnector
        {
            public string Sid => null;
            public int UploadLimitInBytesPerSecond { set { } }
            public int DownloadLimitInBytesPerSecond { set { } }
            public IRemoteActionSession CreateIBardDownloadRSyncSession() => throw new NotSupportedException();
            public IRemoteActionSession CreateIBardUploadRSyncSession() => throw new NotSupportedException();
            public IRemoteActionSession CreateSingleActionSession() => throw new NotSupportedException();
            public IRemoteActionSession CreateNoTimeoutSingleActionSession() => throw new NotSupportedException();
            public IRemoteActionSession CreateReportProgressSession() => throw new NotSupportedException();
            public IPingRSyncSession CreatePingSession() => throw new NotSupportedException();
            public void ChangeAddress() { }
            public event EventHandler<RemoteConnectionStateChangedEventArgs> RemoteConnectionStateChanged { add { } remove { } }
        }

        /// <summary>
        /// Sets the session, then the controller's paused flag, then reads the operations, so each
        /// case sets all three inputs itself.
        /// </summary>
        static IAvailableOperationsInfo Operations(TransferSessionController controller, bool idle, bool connected, bool paused)
        {
            controller.Session = new Session { Idle = idle, IsConnectionAlive = connected };
            controller.IsPaused = paused;
            return controller.GetAvailableOperations();
        }

        [Fact]
        public void PauseNeedsAConnection_ResumeAPause_AndAnUploadStopAConnection_OfABusySession()
        {
            var upload = new UploadTransferSessionController(new Connector());
            var download = new DownloadTransferSessionController(new Connector());

            var running = Operations(upload, idle: false, connected: true, paused: false);
            Assert.True(running.IsPausingAvailable && running.IsStoppingAvailable && !running.IsResumingAvailable);

            var paused = Operations(upload, idle: false, connected: true, paused: true);
            Assert.True(!paused.IsPausingAvailable && paused.IsResumingAvailable);

            // Without a connection, an upload offers neither pause nor stop, while a download in
            // the same state still offers stop.
            var offline = Operations(upload, idle: false, connected: false, paused: false);
            Assert.False(offline.IsPausingAvailable || offline.IsStoppingAvailable);
            Assert.True(Operations(download, idle: false, connected: false, paused: false).IsStoppingAvailable);

            // An idle session offers nothing, even with paused set and a live connection.
            var idle = Operations(download, idle: true, connected: true, paused: true);
            Assert.False(idle.IsPausingAvailable || idle.IsResumingAvailable || idle.IsStoppingAvailable);

            // A controller that was never given a session throws InvalidOperationException rather
            // than returning an empty set.
            Assert.Throws<InvalidOperationException>(() => new DownloadTransferSessionController(new Connector()).GetAvailableOperations());
        }
    }
}
