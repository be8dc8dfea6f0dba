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
        internal class UserContext : ILoggedUserContext
        {
            public string LoggedUserDirectory { get; set; }
            public string DatabaseDumpTemporaryDir => null;
            public string LogFileName => null;
            public string ProfileDirPath => null;
            public string ProfileConfigurationFilePath => null;
            public string UserTransferLogsDir { get; } = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            public string SynchronizationDatabaseFilePath => null;
            public string SQLServerBackupFilePath => null;
            public string TransferTaskListHistoryFilePath => null;
            public string CryptingStoreKeyFilePath => null;
            public string ProfileHash { get; set; }
            public string SSOUserHash => null;
            public string SystemLogin => null;
            public string Email => null;
            public string ProfileSyncPath => null;
            public string GroupHash { get; set; }
            public long AccountId { get; set; }
            public long UserId { get; set; }
            public string AccountHash { get; set; }
            public string UserSid { get; set; }
            public string WorkflowDatabasePath => null;
            public string ArchivedLogFileName => null;
            public bool IsPinChangeEnabled { get; set; }
            public CancellationTokenSource UserAuthToken { get; } = new CancellationTokenSource();
            public void CreateProfileDirectories(string profileDirName) { }
            public ILogger GetLogger() => LogManager.CreateNullLogger();
        }

        private static TransferGroup NewGroup(out TransferTaskManagerStatistics statistics, UserContext user = null)
        {
            statistics = new TransferTaskManagerStatistics(user ?? new UserContext(), null, null, null, null,
                LogManager.CreateNullLogger(), null);
            statistics.Start();
            return (TransferGroup)statistics.CreateTransferGroup(null, TransferGroupType.Undefined);
        }

        [Fact]
        public void Group_ClosesWhenItsLastPreparingHandleIsReleased_WithTheOutcomeOfItsFiles()
        {
            var group = NewGroup(out var statistics);
            var handle = group.CreatePreparingHandle();
            group.SaveInformation(new MountedLocalPath("/data/a.txt"), LogEventType.Message, "TransferSucceeded");
            group.SaveInformation(new MountedLocalPath("/data/b.txt"), LogEventType.Warning, "FileLocked");

            group.CheckGroupObsoletion();
            Assert.False(group.Obsoleted);
            Assert.True(statistics.ExistsTransferGroup(group.TransferGroupId));

            handle.ReleaseHandle();

            Assert.True(group.Obsoleted);
            Assert.Equal(TransferGroupStatus.Passed, group.Status);
            Assert.Equal(TransferGroupOutcome.Warning, group.Outcome);
            Assert.False(statistics.ExistsTransferGroup(group.TransferGroupId));
        }

        [Fact]
        public void ClosingOutcome_IsErrorForFailuresAlone_WarningWhenMixed_AndAnOutcomeSetBeforeStays()
        {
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
