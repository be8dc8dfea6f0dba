/*
 * Runs BackupTaskCleaner with fakes for every collaborator. The backend lists one database task
 * and one file task, and each local store holds that task plus one the backend no longer lists.
 * The first test expects only the unlisted tasks to be removed. The second makes the local
 * database task query throw and expects that failure to be reported for the database scope while
 * the file tasks are still cleaned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Communication.BackupTasks;
using CoreStructure;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.HighLevelLogic;
using CoreStructure.MultiDatabaseBackup;
using Helpers;
using HighLevel.CleanupServices;
using NLog;
using SynchDb.DomainReposities.DatabaseBackup;
using SynchDb.DomainReposities.FileBackup;
using SynchDb.Models;
using Tests.Sync;
using Xunit;

namespace Tests.Managers
{
    /// <summary>The backup tasks that the backend no longer lists are removed from this computer.</summary>
    public class BackupTaskCleanerTests
    {
        /// <summary>
        /// Static, so the fakes' answers and the assertions refer to the same four ids.
        /// </summary>
        private static readonly Guid KeptDb = Guid.NewGuid(), GoneDb = Guid.NewGuid(), KeptFile = Guid.NewGuid(), GoneFile = Guid.NewGuid();

        /// <summary>
        /// Every call gets a finished task, and the fake records each call so the tests can count
        /// deletions.
        /// </summary>
        private readonly Fake<IMultiDbTaskRepository> _dbTasks = new Fake<IMultiDbTaskRepository>((method, args) => Task.FromResult(0));
        private readonly Fake<IBackupsManager> _fileBackups = new Fake<IBackupsManager>((method, args) => Task.FromResult(0));
        /// <summary>
        /// A field rather than a constant, so the second test can swap in a throwing query; xUnit
        /// builds a new instance for each test, so the swap does not carry over.
        /// </summary>
        private Func<object> _localDbTasks = () => Task.FromResult(new List<MultiDbTask> { new MultiDbTask { ApiID = KeptDb }, new MultiDbTask { ApiID = GoneDb } });

        public BackupTaskCleanerTests()
        {
            // The application-wide logger is static, so it is set only when nothing has set it
            // yet.
            if (Helpers.Logging.IbardLogManager.ApplicationWideLogger == null)
                Helpers.Logging.IbardLogManager.SetApplicationWideLogger(LogManager.CreateNullLogger());
        }

        /// <summary>
        /// The backend lists KeptDb and KeptFile. The GUID mapper turns GoneDb into local id 7 and
        /// any other id into 3, and the local file tasks carry ids 1 and 2, so the removal
        /// arguments show which task went.
        /// </summary>
        private BackupTaskCleaner NewCleaner() => new BackupTaskCleaner(
            new Fake<IBackupTasksClient>((m, a) => Task.FromResult(new List<string> { KeptDb.ToString(), KeptFile.ToString() })).Object,
            new Fake<IBackupIdConverter>((m, a) => new GroupedBackupIds(new[] { KeptDb }, new[] { KeptFile })).Object,
            new Fake<IMultiDbTaskGuidMapper>((m, a) => Task.FromResult((Guid)a[0] == GoneDb ? 7L : 3L)).Object,
            _fileBackups.Object, LogManager.CreateNullLogger(), new Fake<IFileBackupIdMapper>().Object, new Fake<IDbOptionsProvider>().Object,
            new BackupTaskCleanerOptions(TimeSpan.FromMinutes(30)),
            new Fake<IMultiDbTaskReadonlyRepository>((m, a) => _localDbTasks()).Object,
            _dbTasks.Object, new Fake<IDatabaseBackupRepository>().Object,
            new Fake<IMultiFileTaskRepository>((m, a) => Task.FromResult(new List<MultiFileTask> { new MultiFileTask { Id = 1, ApiID = KeptFile }, new MultiFileTask { Id = 2, ApiID = GoneFile } })).Object,
            new UserContextDouble(), new AppVersion());

        [Fact]
        public async Task OnlyTheTasksThatTheBackendNoLongerListsAreRemoved()
        {
            var report = await NewCleaner().CleanupNow(CancellationToken.None);

            Assert.False(report.HasFailures);
            // There must be one deletion, whose second argument is 7, the local id of GoneDb.
            Assert.Equal(7L, Assert.Single(_dbTasks.CallsOf("DeleteMultiDbTask"))[1]);
            var removal = Assert.Single(_fileBackups.CallsOf("RemoveFileBackup"));
            // The file task with id 2, GoneFile, must be removed in a single call whose second
            // argument is true.
            Assert.Equal(new List<long> { 2 }, removal[0]);
            Assert.Equal(true, removal[1]);
        }

        [Fact]
        public async Task AScopeThatFailsIsReported_AndTheOtherScopeIsStillCleaned()
        {
            // The local database task query now throws, which fails the database scope.
            _localDbTasks = () => throw new InvalidOperationException("the local database is locked");

            var report = await NewCleaner().CleanupNow(CancellationToken.None);

            Assert.True(report.HasFailuresIn(CleanupFailureScope.DatabaseTasks));
            Assert.False(report.HasFailuresIn(CleanupFailureScope.FileTasks));
            // No database task is deleted, but the file scope still removes its one task.
            Assert.Empty(_dbTasks.CallsOf("DeleteMultiDbTask"));
            Assert.Single(_fileBackups.CallsOf("RemoveFileBackup"));
            // The exception built from the report must name the failed scope in its message.
            Assert.Contains("DatabaseTasks", new TasksCleanupFailedException(report).Message);
        }
    }
}
