/*
 * Exercises the local database's repositories, schedule facade, credentials store, lock manager
 * and the element-access performer from EAPFactory, each resolved from the container LocalDatabase
 * builds over a migrated SQLite file. Some tests seed rows directly through SynchEntitiesDbContext
 * and check what a repository or the performer does with them; others write through a repository
 * and read the rows back through the context. A second container over the same file plays the next
 * session where stored data has to outlive one. The lock test runs writers on their own threads
 * and judges them by timed waits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApiControllers;
using ApiControllers.Requests;
using BaseStructures;
using CoreStructure;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.RemoteCommunication;
using CoreStructure.TaskScheduler.Enums;
using GarraNia.Paths;
using GarraNia.Paths.LocalPaths;
using Helpers;
using Schedules.AppTriggers;
using Schedules.Schedules;
using SynchDb;
using SynchDb.DomainReposities.DatabaseBackup;
using SynchDb.DomainReposities.Locking;
using SynchDb.DomainReposities.Schedules;
using SynchDb.Models;
using SynchDb.MultiDatabaseBackup.Impl;
using Unity;
using Xunit;
using CoreScheduleType = CoreStructure.TaskScheduler.ScheduleType;
using ScheduleKind = Schedules.Enums.ScheduleType;
using TaskDbBackupRepository = SynchDb.DomainReposities.DatabaseBackup.IDatabaseBackupRepository;
using ConfigurationTasks = SynchDb.DomainReposities.BackupConfiguration.DatabaseBackupRepositories.IDatabaseBackupRepository;
using ConfigurationTasksRepository = SynchDb.DomainReposities.BackupConfiguration.DatabaseBackupRepositories.DatabaseBackupRepository;

namespace Tests.Db
{
    // Each domain repository of the local database, resolved from the user's container over a migrated file.
    public class SynchDbRepositoryTests : IDisposable
    {
        private readonly LocalDatabase _db = new LocalDatabase();
        private readonly IUnityContainer _container;

        public SynchDbRepositoryTests()
        {
            // Migrated before the container is built, blocking because a constructor cannot await.
            _db.Migrate(new LocalDatabase.CountingScheduleMigrator()).GetAwaiter().GetResult();
            _container = _db.Container();
            // As the user facade's task management registers the backup configuration's tasks.
            _container.RegisterType<ConfigurationTasks, ConfigurationTasksRepository>();
        }

        public void Dispose()
        {
            _container.Dispose();
            _db.Dispose();
        }

        /// <summary>
        /// New access options for each repository call.
        /// </summary>
        private IDbAccessOptions Options() => _container.Resolve<IDbOptionsProvider>().CreateOptions();

        [Fact]
        public void NewSchedules_AreStoredByKindAndFoundByTheirApiId_AndAreGoneOnceDeleted()
        {
            var facade = _container.Resolve<ISchedulesRepositoryFacade>();
            var nightly = new DatabaseSchedule { Name = "Nightly", Type = ScheduleKind.PostgresSchedule };
            // One full and one transactional trigger, so the merged list read back holds two.
            nightly.FullBackupTriggers.Add(new DailyTrigger { DaysInterval = 1 });
            nightly.TransactionalBackupTriggers.Add(new WeeklyTrigger { WeeksInterval = 2 });
            var nightlyId = Guid.NewGuid();
            // AddDbSchedule returns the local id; the schedule is found by its api id as well.
            var localId = facade.AddDbSchedule(nightly, nightlyId, CoreScheduleType.Normal, NewScheduleType.PostgresSchedule, Options());
            var filesId = Guid.NewGuid();
            facade.AddFileSchedule(new FileSchedule { Name = "Files" }, filesId, CoreScheduleType.FileOptimalBackupDefault, Options());

            var read = facade.GetDbScheduleByGuid(nightlyId, Options());
            Assert.Equal("Nightly", read.Name);
            Assert.Equal(localId, read.Id);
            Assert.Equal(2, read.MergeTriggers().Count);
            Assert.IsType<WeeklyTrigger>(Assert.Single(read.TransactionalBackupTriggers));
            Assert.Equal(localId, facade.GetDbScheduleIdByApiId(nightlyId, Options()));
            // A file schedule's api id is not found among database schedules.
            Assert.Null(facade.GetDbScheduleIdByApiId(filesId, Options()));
            Assert.Equal("Files", facade.GetFileScheduleByGuid(filesId, Options()).Name);
            // A schedule the user made has no predefined name; a default one keeps its tag.
            Assert.False(facade.GetDefaultDbScheduleProperties(localId, Options()).HasPredefinedName);
            // The lookup returns a nullable id, and .Value expects the schedule just added to be
            // there.
            var filesProperties = facade.GetDefaultFileScheduleProperties(facade.GetFileScheduleIdByApiId(filesId, Options()).Value, Options());
            Assert.True(filesProperties.HasPredefinedName);
            // A FileOptimalBackupDefault schedule carries the predefined tag "O".
            Assert.Equal("O", filesProperties.PredefinedScheduleTag);

            // After deletion, the lookup by api id returns null rather than throwing.
            facade.DeleteDbSchedule(localId, Options());
            Assert.Null(facade.GetDbScheduleByGuid(nightlyId, Options()));
        }

        [Fact]
        public async Task DatabaseBackupTasks_AreStoredWithTheirServerAndSchedule_AndDeletedWithTheirDatabases()
        {
            var backups = _container.Resolve<TaskDbBackupRepository>();
            var tasks = _container.Resolve<IMultiDbTaskRepository>();
            var readonlyTasks = _container.Resolve<IMultiDbTaskReadonlyRepository>();
            var scheduleId = _container.Resolve<ISchedulesRepositoryFacade>().AddDbSchedule(new DatabaseSchedule { Name = "Daily" }, Guid.NewGuid(), CoreScheduleType.Normal, NewScheduleType.DbSchedule, Options());
            var server = new ServerInfo { DbmsType = DbmsType.Postgres, Address = "127.0.0.1", Port = 5432 };
            var request = new AddMultiDbTaskAPIModel
            {
                Name = "Accounting", Server = server, Authentication = new AuthAPIModel { Type = AuthenticationType.Postgres },
                Scope = new ScopeAPIModel { Type = ScopeType.SelectedDatabases, AutomaticallyAddNewDatabases = false, DatabaseNames = new List<string> { "ledger" } },
                Retention = new RetentionApiModel { Type = RetentionType.NumberOfBackups, NumberOfBackups = 7 },
                PostgresConfig = new PostgresConfigApiModel(),
            };
            // Remote id 11 maps to "ledger", the same as BackupInfoIdOnServer on the task row
            // added below.
            var serviceModel = new ServiceAddModel(request, scheduleId, Guid.Empty, new Dictionary<long, string> { [11] = "ledger" }, null);
            // The server info and PostgreSQL config rows are stored first, because the insert
            // takes their ids.
            var serverInfoId = await backups.AddServerInfo(server, Options());
            var configId = await backups.AddPostgresConfig(request.PostgresConfig, Options());
            var ledger = new BackupTasks { DatabaseName = "ledger", Server = "127.0.0.1:5432", IbardPath = "/ledger", TempPath = "ledger", LoginAuthorization = "P", ScheduleId = scheduleId, BackupInfoIdOnServer = 11 };
            // AddNewTask fills in ledger.Id, which the multi-database task then references.
            await _container.Resolve<ConfigurationTasks>().AddNewTask(ledger);

            var created = await tasks.InsertMultiDbTask(Options(), new MultiDbTaskCreateModel(serviceModel, null, scheduleId, new[] { ledger.Id }, serviceModel.ApiId, serverInfoId, null, configId, new long[0]));

            var read = await readonlyTasks.GetTaskWithAllRelatedData(Options(), serviceModel.ApiId);
            Assert.Equal("Accounting", read.Name);
            Assert.Equal(scheduleId, read.SchedulesId);
            // The retention count is unsigned, hence 7u.
            Assert.Equal(7u, read.Retention.NumberOfBackups);
            Assert.Equal(AuthenticationType.Postgres, read.Authentication.Type);
            Assert.Equal(5432, read.ServerInfoPostgres.Port);
            Assert.Equal("ledger", Assert.Single(read.BackupTasks).DatabaseName);
            // The remote id 11 of the task's database leads back to the same multi-database task.
            Assert.Equal(created.Id, readonlyTasks.GetMultiDbTaskByBackupTaskRemoteId(11, Options()).Id);
            Assert.True(readonlyTasks.IsAny(serviceModel.ApiId, Options()));
            // The schedule's tasks tell a PostgreSQL schedule (the schedule migration reads this).
            var scheduled = Assert.Single(_container.Resolve<ISchedulesRepositoryFacade>().GetDbTasksForSchedule(scheduleId, Options()));
            Assert.Equal(BackupSubtypeEnum.Postgres, scheduled.SpecificType);

            // Deleting the multi-database task also removes its database backup tasks, which
            // leaves GetAllLocalTasks empty.
            await tasks.DeleteMultiDbTask(Options(), created.Id);
            Assert.Null(await readonlyTasks.GetTask(Options(), serviceModel.ApiId));
            Assert.Empty(backups.GetAllLocalTasks(Options()));
        }

        [Fact]
        public async Task ABackupConfigurationTask_IsUpdatedAndRemoved_AndItsDatabaseCanBeAddedAgain()
        {
            var repository = _container.Resolve<ConfigurationTasks>();
            var scheduleId = _container.Resolve<ISchedulesRepositoryFacade>().AddDbSchedule(new DatabaseSchedule { Name = "Daily" }, Guid.NewGuid(), CoreScheduleType.Normal, NewScheduleType.DbSchedule, Options());
            var task = await repository.AddNewTask(new BackupTasks { DatabaseName = "Sales", Server = "SQL01", IbardPath = "/Sales", TempPath = "Sales", LoginAuthorization = "W", ScheduleId = scheduleId });
            task.MaxIncrementalBackups = 6;
            await repository.UpdateTaskData(task);
            // Read back by server and database name, with the updated count.
            Assert.Equal(6, (await repository.GetTaskFromServer("SQL01", "Sales")).MaxIncrementalBackups);

            await repository.RemoveTask(task.Id);
            Assert.Null(await repository.GetTaskFromServer("SQL01", "Sales"));
            // The removed row stays, renamed, so the unique (server, database) pair is free again.
            var again = await repository.AddNewTask(new BackupTasks { DatabaseName = "Sales", Server = "SQL01", IbardPath = "/Sales", TempPath = "Sales", LoginAuthorization = "W", ScheduleId = scheduleId });
            // A new row id; the removed row's id is not reused.
            Assert.NotEqual(task.Id, again.Id);
            // The renamed row is not counted among the server's tasks.
            Assert.Single(await repository.GetServerTasks("SQL01"));
        }

        [Fact]
        public async Task ATaskSavedFromTheEngineModel_KeepsItsLastFullBackupFile()
        {
            var repository = _container.Resolve<ConfigurationTasks>();
            // The service maps stored rows to the engine's task model and back, using the
            // repository and the lock manager.
            var service = new SynchDb.DomainReposities.BackupConfiguration.DatabaseBackupServices.DatabaseBackupService(repository, _container.Resolve<IDbAccessLockManager>());
            var scheduleId = _container.Resolve<ISchedulesRepositoryFacade>().AddDbSchedule(new DatabaseSchedule { Name = "Daily" }, Guid.NewGuid(), CoreScheduleType.Normal, NewScheduleType.DbSchedule, Options());
            // Remote id 7, last full backup file 42, and a multi-database task attached.
            await repository.AddNewTask(new BackupTasks { DatabaseName = "Sales", Server = "SQL01", IbardPath = "IBARD://?udir/Sales", TempPath = "Sales", LoginAuthorization = "W", ScheduleId = scheduleId, BackupInfoIdOnServer = 7, LastFullBackupFileId = 42, MultiDbTask = new MultiDbTask { Name = "Sales", ApiID = Guid.NewGuid() } });

            // Looked up by remote id 7, not by the row id.
            var task = await service.GetDatabaseBackupTask(7);
            task.IncrementalBackupsAmountSinceLastFull = 3;
            // Only the incremental count changed in the engine model; saving it must keep the last
            // full backup file, 42.
            await service.UpdateTaskData(task);
            var stored = await repository.GetTask(7);
            Assert.Equal(3, stored.IncrementalBackups);
            Assert.Equal(42, stored.LastFullBackupFileId);
        }

        [Fact]
        public async Task DefaultSchedules_MissingOnesAreCreated_WhileStoredOnesAreKept()
        {
            // The "Often" PostgreSQL default is already stored, so InitializeDefaultValues must
            // not persist it again.
            _container.Resolve<ISchedulesRepositoryFacade>().AddDbSchedule(new DatabaseSchedule { Name = "Often" }, Guid.NewGuid(), CoreScheduleType.PostgresOftenBackupDefault, NewScheduleType.PostgresSchedule, Options());
            var scheduler = new RecordingScheduler();
            await _container.Resolve<SynchDb.SQLiteSynchronizationDatabase>().InitializeDefaultValues(scheduler, Options());

            Assert.Contains(CoreScheduleType.PostgresOptimalBackupDefault, scheduler.Persisted);
            Assert.DoesNotContain(CoreScheduleType.PostgresOftenBackupDefault, scheduler.Persisted);
            // Eight missing defaults are persisted through the scheduler, the stored one not among
            // them.
            Assert.Equal(8, scheduler.Persisted.Count);
        }

        private sealed class RecordingScheduler : CoreStructure.TaskScheduler.IScheduler
        {
            public readonly List<CoreScheduleType> Persisted = new List<CoreScheduleType>();
            /// <summary>
            /// The new id is the running count, so ids come out as 1, 2, 3 and so on, all distinct.
            /// </summary>
            public Task<long> Persist(CoreStructure.TaskScheduler.Schedule schedule) { Persisted.Add(schedule.Type); return Task.FromResult((long)Persisted.Count); }
        }

        [Fact]
        public void Credentials_AreStoredEncrypted_AndReadBackByTheNextSession()
        {
            var store = _container.Resolve<ICredentialsStore>();
            var sa = store.SaveCredential(new OrdinaryCredentials("sa", "Secret#1"));
            var backup = store.SaveCredential(new OrdinaryCredentials("backup", "Secret#2"));
            // Saving under sa's id overwrites that entry with Secret#3.
            store.SaveCredential(new OrdinaryCredentials("sa", "Secret#3"), sa);
            store.DeleteCredentials(backup);

            // A second container over the same file plays the next session.
            using (var nextSession = _db.Container())
            {
                var stored = nextSession.Resolve<SynchDb.DomainReposities.SecretCredentials.ICredentialsRepository>().GetAllCredentials(Options());
                // One row remains, and its bytes read as UTF-8 do not contain the password in
                // plain text.
                Assert.DoesNotContain("Secret#3", System.Text.Encoding.UTF8.GetString(Assert.Single(stored).Credentials));
                var read = nextSession.Resolve<ICredentialsStore>().TryFindCredentials(sa);
                // Read back and decrypted into a credential equal to the one saved.
                Assert.Equal(new OrdinaryCredentials("sa", "Secret#3"), read);
                Assert.Null(nextSession.Resolve<ICredentialsStore>().TryFindCredentials(backup));
            }
        }

        [Fact]
        public void AStoredFileFilter_IsFoundWithItsId_AndAMissingOneIsNot()
        {
            // An exclude filter for *.tmp; GetFilter is then asked for the id this call returns.
            var id = _container.Resolve<SynchDb.DomainReposities.Filters.IFiltersRepository>().AddFileBackupFilter(new FileFilterApiModel(BackupFilterType.Exclude, "*.tmp", false, false, false), Options());
            var database = _container.Resolve<SynchDb.SQLiteSynchronizationDatabase>();

            var filter = database.GetFilter(id, Options());
            Assert.NotNull(filter.FilterData);
            Assert.Equal(id, filter.Id);
            // The task facade reads a filter without stored data as not found.
            Assert.Null(database.GetFilter(id + 1, Options()).FilterData);
        }

        [Fact]
        public void RenamingAFolder_LeavesTheFolderWhoseNameOnlyStartsTheSame()
        {
            using (var context = new SynchEntitiesDbContext(_db.DbPath))
            {
                context.Files.Add(new IbardFile { LocalPath = "/data/docs/a.txt", RemotePath = "IBARD://?udir/docs/a.txt", Status = "S" });
                context.Files.Add(new IbardFile { LocalPath = "/data/docs2/b.txt", RemotePath = "IBARD://?udir/docs2/b.txt", Status = "S" });
                context.SaveChanges();
            }
            var performer = new EAPFactory(_container.Resolve<ILoggedUserContext>()).GetEAP();

            // "/data/docs" must not match "/data/docs2", which only shares its leading characters.
            Assert.Equal(new[] { "/data/docs/a.txt" }, performer.GetAllElementBelow(new MountedLocalPath("/data/docs")).Select(e => e.LocalPath.FullPath));
            // Remote paths under docs move to papers, and docs2 keeps its path.
            performer.UpdateSubtreeRemotePaths(IBardVisualRemotePath.Wrap("IBARD://?udir/docs"), IBardVisualRemotePath.Wrap("IBARD://?udir/papers"));
            Assert.Equal(new[] { "IBARD://?udir/docs2/b.txt", "IBARD://?udir/papers/a.txt" },
                performer.GetAllElementBelow(new MountedLocalPath("/data")).Select(e => e.RemotePath.FullPath).OrderBy(p => p));
        }

        [Fact]
        public void RenamingAFolder_LeavesItsNameFurtherInTheChildPaths()
        {
            using (var context = new SynchEntitiesDbContext(_db.DbPath))
            {
                context.Directories.Add(new IbardDirectory { LocalPath = "/data/docs", RemotePath = "IBARD://?udir/docs", Status = "S" });
                // The child path repeats the folder's name below the folder itself.
                context.Files.Add(new IbardFile { LocalPath = "/data/docs/data/docs/a.txt", RemotePath = "IBARD://?udir/docs/data/docs/a.txt", Status = "S" });
                context.SaveChanges();
            }
            var performer = new EAPFactory(_container.Resolve<ILoggedUserContext>()).GetEAP();

            // Only the leading part of each path is replaced, so the inner data/docs stays in the
            // child's path.
            performer.RenameSynchronizedElement(IBardVisualRemotePath.Wrap("IBARD://?udir/docs"), IBardVisualRemotePath.Wrap("IBARD://?udir/papers"), new MountedLocalPath("/data/docs"), new MountedLocalPath("/data/papers"));
            Assert.Contains("/data/papers/data/docs/a.txt", performer.GetAllElementBelow(new MountedLocalPath("/data")).Select(e => e.LocalPath.FullPath));
        }

        [Fact]
        public async Task DatabaseTasksGivenAnotherSchedule_MoveToIt_AndTheOldScheduleKeepsItsName()
        {
            var facade = _container.Resolve<ISchedulesRepositoryFacade>();
            var daily = facade.AddDbSchedule(new DatabaseSchedule { Name = "Daily" }, Guid.NewGuid(), CoreScheduleType.Normal, NewScheduleType.DbSchedule, Options());
            var weekly = facade.AddDbSchedule(new DatabaseSchedule { Name = "Weekly" }, Guid.NewGuid(), CoreScheduleType.Normal, NewScheduleType.DbSchedule, Options());
            // A task with remote id 11 on the Daily schedule.
            await _container.Resolve<ConfigurationTasks>().AddNewTask(new BackupTasks { DatabaseName = "Sales", Server = "SQL01", IbardPath = "/Sales", TempPath = "Sales", LoginAuthorization = "W", ScheduleId = daily, BackupInfoIdOnServer = 11 });
            using (var context = new SynchEntitiesDbContext(_db.DbPath))
            {
                // The performer looks the new schedule up among the stored schedule names.
                context.ScheduleNames.Add(new ScheduleName { ScheduleId = weekly, Name = "Weekly", Default = "N", SerializedSchedule = new byte[1] });
                context.SaveChanges();
            }

            // The performer takes remote ids, not row ids.
            new EAPFactory(_container.Resolve<ILoggedUserContext>()).GetEAP().UpdateDatabaseTaskSchedule(new List<long> { 11 }, weekly);
            using (var context = new SynchEntitiesDbContext(_db.DbPath))
            {
                Assert.Equal(weekly, context.BackupTasks.Single().ScheduleId);
                // The old schedule is still in NewSchedules under its own name.
                Assert.Equal("Daily", context.NewSchedules.Single(s => s.NewScheduleId == daily).Name);
            }
        }

        [Fact]
        public void AnAddedRoot_IsStoredWithTheSignedInUsersSid()
        {
            // The SID set on the user context is the one the new root row must carry.
            _container.Resolve<ILoggedUserContext>().UserSid = "S-1-5-21-1000";
            new EAPFactory(_container.Resolve<ILoggedUserContext>()).GetEAP().AddToSynchronizationAsRoot(new MountedLocalPath("/data/docs"), IBardVisualRemotePath.Wrap("IBARD://docs"),
                LocalElementStatus.LocalDirectory, new RemoteFileDescription(false, true, false), false, LastTransferStatus.Initial, DateTime.UtcNow, null, null, null, false);

            using (var context = new SynchEntitiesDbContext(_db.DbPath))
                Assert.Equal("S-1-5-21-1000", context.RootNodes.Single().UserSid);
        }

        [Fact]
        public void DeletingTheDefaultFileSchedule_LeavesItsRootsWithoutASchedule()
        {
            long filesDefault;
            using (var context = new SynchEntitiesDbContext(_db.DbPath))
            {
                var schedule = new ScheduleName { Name = "Files", Default = "F", SerializedSchedule = new byte[1] };
                context.ScheduleNames.Add(schedule);
                context.SaveChanges();
                filesDefault = schedule.ScheduleId;
            }
            var performer = new EAPFactory(_container.Resolve<ILoggedUserContext>()).GetEAP();
            // The root is added under the default file schedule.
            performer.AddToSynchronizationAsRoot(new MountedLocalPath("/data/docs"), IBardVisualRemotePath.Wrap("IBARD://docs"), LocalElementStatus.LocalDirectory,
                new RemoteFileDescription(false, true, false), false, LastTransferStatus.Initial, DateTime.UtcNow, null, filesDefault, null, false);

            // No other file schedule is there to take the root over.
            performer.DeleteSchedule(filesDefault);
            using (var context = new SynchEntitiesDbContext(_db.DbPath))
                Assert.Null(context.RootNodes.Single().IdSchedule);
        }

        [Fact]
        public void ATableWriteLock_HoldsBackOtherWritersOfThatTableOnly()
        {
            var locks = _container.Resolve<IDbAccessLockManager>();
            // Held on the Schedules table until it is disposed below.
            var schedules = locks.EnterWriteLock(new LockOptions(TableType.Schedules));
            // This writer asks for MultiDbTask and Schedules together, so it has to wait for the
            // Schedules lock.
            var secondWriter = OwnThread(() => { using (locks.EnterWriteLock(new LockOptions(TableType.MultiDbTask, TableType.Schedules))) { } });
            // Still blocked after 300 ms.
            Assert.False(secondWriter.Wait(300));
            // A writer of Filters alone gets its lock while Schedules is held.
            Assert.True(OwnThread(() => { using (locks.EnterWriteLock(new LockOptions(TableType.Filters))) { } }).Wait(5000));

            schedules.Dispose();
            // Once the Schedules lock is released, the waiting writer gets through.
            Assert.True(secondWriter.Wait(5000));
        }

        // A writer on a thread of its own, so a busy thread pool cannot delay it past the waits.
        private static Task OwnThread(Action writer) => Task.Factory.StartNew(writer, TaskCreationOptions.LongRunning);
    }
}
