/*
 * Checks that LocalActivityPeriodicChecker hands stored activities to the sender only while the
 * connection reports rsync as connected. The test uses a real file storage holding one activity, a
 * settable connection double, and a sender that records what it receives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Activities;
using BackupManagement;
using Xunit;

namespace Tests.Transfer
{
    public class ActivityPeriodicCheckTests
    {
        /// <summary>
        /// The test sets IsRsyncConnected directly, and WaitUntilConnectionIsAlive returns at once.
        /// </summary>
        class Connection : IInternetConnectionChronServant
        {
            public bool IsRsyncConnected { get; set; }
            public void WaitUntilConnectionIsAlive() { }
            public void InformConnectionChanged(bool rsyncConnectionState) { IsRsyncConnected = rsyncConnectionState; }
        }

        class RecordingSender : IActivitySender<ActivityLogTests.TestActivity>
        {
            public readonly List<ActivityLogTests.TestActivity> Sent = new List<ActivityLogTests.TestActivity>();
            public Task SendToBackendOrStoreLocallyForFutureSend(IList<ActivityLogTests.TestActivity> activities, CancellationToken cancellationToken)
            {
                Sent.AddRange(activities);
                return Task.CompletedTask;
            }
        }

        [Fact]
        public void StoredActivities_GoToTheSenderOnlyWhileConnected()
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var storage = new FileActivityStorage<ActivityLogTests.TestActivity>(file);
            // One activity is stored before the checker is built.
            storage.AddOrOverwrite(new ActivityLogTests.TestActivity { ActivityId = Guid.NewGuid() }, CancellationToken.None).Wait();
            var connection = new Connection();
            var sender = new RecordingSender();
            var checker = new LocalActivityPeriodicChecker<ActivityLogTests.TestActivity>(
                new ActivityBackendTransfer<ActivityLogTests.TestActivity>(storage, sender), connection,
                new LocalActivityPeriodicCheckerOptions<ActivityLogTests.TestActivity>());

            // While disconnected, a pass sends nothing.
            RunOnePass(checker);
            Assert.Empty(sender.Sent);

            connection.IsRsyncConnected = true;
            // Once connected, the single stored activity reaches the sender.
            RunOnePass(checker);
            Assert.Single(sender.Sent);
            File.Delete(file);
        }

        /// <summary>
        /// Runs the checker's loop until a 300 ms token cancels it. The loop must end with an
        /// OperationCanceledException, and ThrowsAny also accepts derived types. The assertions
        /// rely on a pass finishing within that window.
        /// </summary>
        static void RunOnePass(LocalActivityPeriodicChecker<ActivityLogTests.TestActivity> checker)
        {
            using (var cancellation = new CancellationTokenSource(TimeSpan.FromMilliseconds(300)))
            {
                Assert.ThrowsAny<OperationCanceledException>(() => checker.ExecuteAsync(cancellation.Token).GetAwaiter().GetResult());
            }
        }
    }
}
