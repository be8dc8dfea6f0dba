/*
 * Drives the file backup status service with a backups manager whose PerformFileBackup task stays
 * pending until the test completes it, and with a monitor that always reports the backup as
 * suspended. A second request for the same task id, made while the first is still running, must
 * not start another backup but send a Resume control action. The Windows tokens service must stay
 * untouched until the first backup ends, and then see exactly one ClearSystemToken call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreStructure;
using CoreStructure.HighLevelLogic;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.WindowsServices;
using HighLevel.Managers.FilesBackupsServices;
using NLog;
using Synchronization;
using Tests.Sync;
using Xunit;

namespace Tests.Managers
{
    /// <summary>A file backup that is asked to run while it already runs is not started twice, and a paused one is resumed.</summary>
    public class FileBackupProcessingStatusServiceTests
    {
        [Fact]
        public async Task ARunningBackupIsNotStartedAgain_APausedOneIsResumed_AndTheTokensGoOnceAllHaveEnded()
        {
            // Completing this ends the held backup; until then the first call stays in progress.
            var running = new TaskCompletionSource<bool>();
            var backups = new Fake<IBackupsManager>((method, args) => method == "PerformFileBackup" ? running.Task : null);
            // Property reads reach the handler as get_ plus the property name, so IsSuspended
            // always reads true.
            var paused = new Fake<IFileBackupStateMonitor>((method, args) => method == "get_IsSuspended" ? (object)true : null);
            var tokens = new Fake<IWindowsTokensService>();
            var service = new FileBackupProcessingStatusService(backups.Object,
                new Fake<IFileBackupMonitorProvider>((method, args) => paused.Object).Object, LogManager.CreateNullLogger(), tokens.Object);

            // Not awaited, so the backup is still running during the second call.
            var first = service.CheckMultiFileTaskProcessingAndPerformFileBackup(new List<long> { 5 });
            // Polls up to 100 times at 50 ms, about five seconds, until the first call has reached
            // PerformFileBackup; without this wait the second call could arrive before the task
            // counts as running.
            for (var wait = 0; wait < 100 && !backups.CallsOf("PerformFileBackup").Any(); wait++)
                await Task.Delay(50);
            await service.CheckMultiFileTaskProcessingAndPerformFileBackup(new List<long> { 5 });

            Assert.Single(backups.CallsOf("PerformFileBackup"));
            var resume = Assert.Single(backups.CallsOf("BackupTaskControlAction"));
            Assert.Equal(new List<long> { 5 }, resume[0]);
            Assert.Equal(TaskControlAction.Resume, resume[1]);
            Assert.Empty(tokens.Calls);

            // Once the held backup finishes, the tokens are cleared exactly once, even though two
            // requests were made.
            running.SetResult(true);
            await first;
            Assert.Single(tokens.CallsOf("ClearSystemToken"));
        }
    }
}
