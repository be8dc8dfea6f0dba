/*
 * Tests the download manager with a service that runs until cancelled and with a double of the
 * state handler. RunDownloadTask must return an id while the download is still running in the
 * background, record the file ids as started, and allow the id to be cancelled once. That
 * cancellation cancels the service's token and is recorded in the state handler. A conflict
 * resolution request starts with the conflicted node ahead of the remaining ids. A state handler
 * that reports pending work keeps a new download from starting, while its id can still be
 * cancelled.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.HighLevelLogic.RestoreFiles;
using HighLevel.Managers.FilesRestoreServices;
using NLog;
using Xunit;

namespace Tests.Managers
{
    /// <summary>
    /// xUnit builds the class anew for each test, so every test gets a fresh manager, service and
    /// state double.
    /// </summary>
    public class FilesDownloadManagerTests
    {
        private readonly StateHandlerDouble _states = new StateHandlerDouble();
        private readonly DownloadUntilCancelled _download = new DownloadUntilCancelled();
        private readonly FilesDownloadManager _manager;

        public FilesDownloadManagerTests()
        {
            _manager = new FilesDownloadManager(_download, _states, LogManager.CreateNullLogger());
        }

        [Fact]
        public async Task ADownloadStartsInTheBackground_AndIsCancelledOnce_InTheProcessStateToo()
        {
            var request = new FilesDownloadRequest { FileIds = new List<long> { 4, 9 } };

            // Returning at all shows that the download runs in the background, because the
            // service's task never completes on its own.
            var id = await _manager.RunDownloadTask(request);

            Assert.True(_download.Started.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal<Guid?>(id, _download.DownloadId);
            Assert.Same(request, _download.Request);
            Assert.Equal(new List<long> { 4, 9 }, _states.StartedDownloadIds);

            // The first cancel succeeds; a second cancel of the same id returns false.
            Assert.True(_manager.CancelDownloadFilesTask(id));
            Assert.True(_download.Token.IsCancellationRequested);
            Assert.Equal(new[] { id }, _states.Cancelled);
            Assert.False(_manager.CancelDownloadFilesTask(id));
        }

        [Fact]
        public async Task AConflictResolutionDownloadsTheConflictedNodeFirst_AndNothingStartsWhileTheFilesArePending()
        {
            await _manager.RunDownloadTask(new FilesDownloadConflictResolutionRequest
            {
                ConflictedNode = new ConflictedNodeResolution { NodeId = 5 },
                RemainingNodesFileIds = new List<long> { 6, 7 }
            });
            Assert.True(_download.Started.Wait(TimeSpan.FromSeconds(10)));
            // The conflicted node's id 5 comes first, followed by 6 and 7.
            Assert.Equal(new List<long> { 5, 6, 7 }, _states.StartedDownloadIds);

            _manager.CancelAllDownloadTask();
            Assert.True(_download.Token.IsCancellationRequested);

            var notStarted = new DownloadUntilCancelled();
            // Setting Pending on the state double makes this manager hold the download back.
            var busy = new FilesDownloadManager(notStarted, new StateHandlerDouble { Pending = true }, LogManager.CreateNullLogger());
            var id = await busy.RunDownloadTask(new FilesDownloadRequest { FileIds = new List<long> { 5 } });
            // 200 ms without Started shows the download was not begun, yet its id can still be
            // cancelled.
            Assert.False(notStarted.Started.Wait(TimeSpan.FromMilliseconds(200)));
            Assert.True(busy.CancelDownloadFilesTask(id));
        }

        /// <summary>Test double of the download service: it runs until its token is cancelled.</summary>
        private class DownloadUntilCancelled : IFilesDownloadService
        {
            /// <summary>
            /// Set only after the fields below are filled, so a test that waited on it reads
            /// complete values.
            /// </summary>
            public readonly ManualResetEventSlim Started = new ManualResetEventSlim();
            public Guid? DownloadId;
            public object Request;
            public CancellationToken Token;

            public Task DownloadFiles(FilesDownloadRequest filesDownloadRequest, Guid downloadId, CancellationToken cancellationToken) =>
                Run(filesDownloadRequest, downloadId, cancellationToken);

            public Task DownloadFiles(FilesDownloadConflictResolutionRequest filesDownloadConflictResolutionRequest, Guid downloadId, CancellationToken cancellationToken) =>
                Run(filesDownloadConflictResolutionRequest, downloadId, cancellationToken);

            private Task Run(object request, Guid downloadId, CancellationToken cancellationToken)
            {
                Request = request;
                DownloadId = downloadId;
                Token = cancellationToken;
                Started.Set();
                // Task.Delay with an infinite timeout finishes only when the token is cancelled,
                // and then ends as a cancelled task.
                return Task.Delay(Timeout.Infinite, cancellationToken);
            }
        }
    }
}
