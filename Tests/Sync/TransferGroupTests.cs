/*
 * Tests when a TransferGroup closes and which outcome it closes with. Groups are made through a
 * started TransferTaskManagerStatistics, whose ExistsTransferGroup shows whether a group is still
 * registered.
 */
using System;
using System.IO;
using System.Threading;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths.LocalPaths;
using Helpers;
using NLog;
using TransferGroupsComponents;
using Xunit;

namespace Tests.Sync
{
    public class TransferGroupTests
    {
        /// <summary>
        /// User context double with no profile directory and a fresh random transfer-log directory
        /// under the temp path. The manager and rules tests also use it.
        /// </summary>
        internal class UserContext : UserContextDouble
        {
            public UserContext()
            {
                ProfileDirPath = null;
                UserTransferLogsDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            }
        }

        private static TransferGroup NewGroup(out TransferTaskManagerStatistics statistics, UserContext user = null)
        {
            // Start runs before the group is created; CreateTransferGroup returns an interface,
            // which is cast to TransferGroup.
            statistics = new TransferTaskManagerStatistics(user ?? new UserContext(), null, null, null, null,
                LogManager.CreateNullLogger(), null);
            statistics.Start();
            return (TransferGroup)statistics.CreateTransferGroup(null, TransferGroupType.Undefined);
        }

        [Fact]
        public void Group_ClosesWhenItsLastPreparingHandleIsReleased_WithTheOutcomeOfItsFiles()
        {
            var group = NewGroup(out var statistics);
            // An open preparing handle keeps the group from closing.
            var handle = group.CreatePreparingHandle();
            group.SaveInformation(new MountedLocalPath("/data/a.txt"), LogEventType.Message, "TransferSucceeded");
            group.SaveInformation(new MountedLocalPath("/data/b.txt"), LogEventType.Warning, "FileLocked");

            // While the handle is held, the obsoletion check leaves the group open and still
            // registered.
            group.CheckGroupObsoletion();
            Assert.False(group.Obsoleted);
            Assert.True(statistics.ExistsTransferGroup(group.TransferGroupId));

            // Releasing the last handle closes the group: it becomes obsolete and Passed, takes
            // Warning from b's event, and leaves the statistics.
            handle.ReleaseHandle();

            Assert.True(group.Obsoleted);
            Assert.Equal(TransferGroupStatus.Passed, group.Status);
            Assert.Equal(TransferGroupOutcome.Warning, group.Outcome);
            Assert.False(statistics.ExistsTransferGroup(group.TransferGroupId));
        }

        [Fact]
        public void ClosingOutcome_IsErrorForFailuresAlone_WarningWhenMixed_AndAnOutcomeSetBeforeStays()
        {
            // These groups hold no preparing handle, so a single obsoletion check closes each one.
            // Traced: Error alone gives Error, Error plus Message gives Warning, and a Cancelled
            // outcome set earlier survives closing. Cancelling the user's auth token makes the
            // close end in Error.
            var failed = NewGroup(out _);
            failed.SaveInformation(new MountedLocalPath("/data/a.txt"), LogEventType.Error, "TransferFailed");
            failed.CheckGroupObsoletion();
            Assert.Equal(TransferGroupOutcome.Error, failed.Outcome);

            var mixed = NewGroup(out _);
            mixed.SaveInformation(new MountedLocalPath("/data/a.txt"), LogEventType.Error, "TransferFailed");
            mixed.SaveInformation(new MountedLocalPath("/data/b.txt"), LogEventType.Message, "TransferSucceeded");
            mixed.CheckGroupObsoletion();
            Assert.Equal(TransferGroupOutcome.Warning, mixed.Outcome);

            var cancelled = NewGroup(out _);
            cancelled.SetOutcome(TransferGroupOutcome.Cancelled);
            cancelled.CheckGroupObsoletion();
            Assert.Equal(TransferGroupOutcome.Cancelled, cancelled.Outcome);

            var user = new UserContext();
            var loggedOut = NewGroup(out _, user);
            user.UserAuthToken.Cancel();
            loggedOut.CheckGroupObsoletion();
            Assert.Equal(TransferGroupOutcome.Error, loggedOut.Outcome);
        }
    }
}
