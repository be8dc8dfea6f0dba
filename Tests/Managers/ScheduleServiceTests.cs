/*
 * Drives ScheduleService and ScheduleHelper with Fake objects that answer each call by method name
 * and record the arguments of each call. The file-schedule test checks that validation and name
 * uniqueness are checked before any backend call. It then follows a valid schedule through the
 * backend, the local store and a Windows task. The edit test and the helper test check which ids
 * and names each collaborator receives. Canned ids are chosen to be distinct, so each assertion
 * can tell which lookup a value came from.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Communication.BackupTasks;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.TaskScheduler.Exceptions;
using HighLevel.Managers.Exceptions;
using HighLevel.Managers.ScheduleServices;
using CoreStructure.TaskScheduler;
using CoreStructure.TaskScheduler.MigrationToNewSchedules;
using NLog;
using Schedules.Schedules;
using Schedules.Validation;
using Schedules.WindowsSchedules;
using SynchDb.DomainReposities.BackupConfiguration.DatabaseBackupServices;
using SynchDb.DomainReposities.DatabaseBackup;
using SynchDb.DomainReposities.Schedules;
using SynchDb.Models;
using Tests.Sync;
using Xunit;
using ScheduleType = CoreStructure.TaskScheduler.ScheduleType;

namespace Tests.Managers
{
    /// <summary>Schedules are kept in step on the backend, in the local database and as Windows tasks.</summary>
    public class ScheduleServiceTests
    {
        /// <summary>
        /// Returned by the backend for a new file schedule and by the store's id lookups, so tests
        /// can see it passed on into store calls.
        /// </summary>
        private static readonly Guid BackendId = Guid.NewGuid();
        private readonly List<FileScheduleServiceGetModel> _storedFileSchedules = new List<FileScheduleServiceGetModel>();
        /// <summary>
        /// AddFileSchedule answers with a schedule carrying BackendId; every other call gets a
        /// completed task holding a null DatabaseScheduleAPI.
        /// </summary>
        private readonly Fake<ISchedulesClient> _backend = new Fake<ISchedulesClient>((method, args) => method == "AddFileSchedule"
            ? Task.FromResult(new FileScheduleAPI { Id = BackendId })
            : (object)Task.FromResult<DatabaseScheduleAPI>(null));
        private readonly Fake<IWindowsScheduleManager> _windows = new Fake<IWindowsScheduleManager>();
        private readonly Fake<ISchedulesRepositoryFacade> _store;
        /// <summary>
        /// Read by the validator fake at each call, so changing it affects services that were
        /// already built.
        /// </summary>
        private bool _valid = true;

        public ScheduleServiceTests()
        {
            // Trigger lookups give 21 for new tasks and 11 for existing ones. Through the naming
            // fake these become the task names "task-21" and "task-11", which is how the
            // assertions tell created tasks from deleted ones.
            _store = new Fake<ISchedulesRepositoryFacade>((method, args) =>
            {
                switch (method)
                {
                    case "GetFileSchedules": return _storedFileSchedules;
                    case "AddFileSchedule": return 5L;
                    case "GetAllTriggersByScheduleId": return new List<TriggerWrapper> { new TriggerWrapper { Id = 21 } };
                    case "GetDbScheduleByGuid": return new DatabaseSchedule { Id = 8 };
                    case "GetDbScheduleApiModel": return new DbScheduleServiceGetModel(new DatabaseSchedule { Id = 8 }, BackendId);
                    case "GetDefaultDbScheduleProperties": return new DefaultSchedulesProperties { PredefinedScheduleTag = "N" };
                    case "GetDbScheduleApiId": return BackendId;
                    case "GetTriggerIdsForSchedule": return new long[] { 11 };
                    default: return null;
                }
            });
        }

        /// <summary>
        /// GetScheduleName answers "task-" plus its first argument, for example 21 gives "task-21";
        /// every other naming call answers "launcher".
        /// </summary>
        private ScheduleService NewService() => new ScheduleService(new Fake<IScheduleValidator>((m, a) => _valid).Object, _windows.Object,
            new Fake<IScheduleNamingService>((m, a) => m == "GetScheduleName" ? "task-" + a[0] : "launcher").Object,
            new Fake<ISynchronizationDatabase>().Object, new Fake<IServiceLevelLockManager>().Object, new Fake<IDbOptionsProvider>().Object,
            _backend.Object, LogManager.CreateNullLogger(), _store.Object);

        [Fact]
        public async Task ANewFileScheduleGoesToTheBackendThenTheDatabaseThenWindows_AndAnInvalidOrTakenOneNowhere()
        {
            var schedule = new FileSchedule { Name = "nightly" };

            // An invalid schedule fails with BadRequestException. A valid one whose name matches a
            // stored schedule fails with ScheduleNameAlreadyExistsException. In neither case is
            // the backend called.
            _valid = false;
            await Assert.ThrowsAsync<BadRequestException>(() => NewService().AddFileSchedule(schedule, ScheduleType.Normal));
            _valid = true;
            _storedFileSchedules.Add(new FileScheduleServiceGetModel(new FileSchedule { Name = "nightly" }, Guid.NewGuid()));
            await Assert.ThrowsAsync<ScheduleNameAlreadyExistsException>(() => NewService().AddFileSchedule(schedule, ScheduleType.Normal));
            Assert.Empty(_backend.Calls);

            _storedFileSchedules.Clear();
            // The returned 5 is the local id the store fake gives for AddFileSchedule.
            Assert.Equal(5L, await NewService().AddFileSchedule(schedule, ScheduleType.Normal));

            // The backend receives the schedule with false, the store receives BackendId as its
            // second argument, and the Windows task is created under the name built from trigger
            // 21.
            Assert.Equal(new object[] { schedule, false }, Assert.Single(_backend.CallsOf("AddFileSchedule")));
            Assert.Equal(BackendId, Assert.Single(_store.CallsOf("AddFileSchedule"))[1]);
            Assert.Equal("task-21", Assert.Single(_windows.CallsOf("CreateWindowsSchedule"))[1]);
        }

        [Fact]
        public async Task AnEditedDatabaseScheduleIsSentAsNotDefault_StoredUnderItsBackendId_AndItsWindowsTasksRebuilt()
        {
            var schedule = new DatabaseSchedule { Id = 8, Name = "databases", Type = Schedules.Enums.ScheduleType.DatabaseSchedule };
            var id = Guid.NewGuid();

            await NewService().EditDbSchedule(schedule, false, id);

            // The backend gets the three arguments unchanged.
            Assert.Equal(new object[] { schedule, false, id }, Assert.Single(_backend.CallsOf("UpdateDatabaseSchedule")));
            var stored = Assert.Single(_store.CallsOf("UpdateDbSchedule"));
            // The third argument of the store update is BackendId, which the store fake answers
            // for the schedule's id lookups.
            Assert.Equal(BackendId, stored[2]);
            // The task for the old trigger 11 is deleted and one for trigger 21 is created.
            Assert.Equal("task-11", Assert.Single(_windows.CallsOf("DeleteWindowsSchedule"))[0]);
            Assert.Equal("task-21", Assert.Single(_windows.CallsOf("CreateWindowsSchedule"))[1]);
        }

        [Fact]
        public async Task ADatabaseTaskGivenScheduleZeroIsLinkedToItsServerTasksSchedule_InTheRemoteStoreAndLocally()
        {
            var task = new Fake<IDatabaseBackupTask>().Set("Server", "sql1").Object;
            // GetDatabaseBackupTask answers with the task above; every other call answers with
            // server tasks whose ScheduleId is 9.
            var backups = new Fake<IDatabaseBackupService>((m, a) => m == "GetDatabaseBackupTask"
                ? Task.FromResult(task) : (object)Task.FromResult(new BackupTasks { ScheduleId = 9 }));
            // Only schedule 9 resolves, to a model carrying BackendId; any other id gives null.
            var schedules = new Fake<IScheduleService>((m, a) => (long)a[0] == 9 ? new DbScheduleServiceGetModel(new DatabaseSchedule(), BackendId) : null);
            var remote = new Fake<IRemoteSchedulesStore>();
            var local = new Fake<IDatabaseBackupRepository>();

            // A schedule id of 0 is passed, so the helper has to resolve the schedule from the
            // server's tasks.
            await new ScheduleHelper(backups.Object, remote.Object, null, new ScheduleConverter(null), schedules.Object, local.Object, null)
                .SetScheduleForBackupTask(3, 4, 0);

            // The remote store links the task to BackendId, while the local repository stores 4
            // with schedule 9 and null.
            Assert.Equal(new object[] { task, BackendId }, Assert.Single(remote.CallsOf("SetScheduleForTask")));
            Assert.Equal(new object[] { 4L, 9L, null }, Assert.Single(local.CallsOf("SetDatabaseTaskSchedule")));
        }
    }
}
