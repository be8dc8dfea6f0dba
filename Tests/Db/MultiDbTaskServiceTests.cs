/*
 * Drives the multi-database task service through a Unity container built over a freshly migrated
 * local database. The cloud's backup-task client is replaced by one double whose handlers record
 * what is sent and answer with a fixed task id and remote database id. Service() seeds the
 * schedule every request names, registers the doubles and the real collaborators, and adds, last,
 * an extension that hands out empty doubles for any interface of the service's assembly that is
 * still unregistered. Later tests build single workflow pieces, the zip validator and the local
 * backup service directly, with their collaborators as doubles. One test runs the machine's
 * pg_dump against a loopback PostgreSQL server and a file transfer server supplied by the transfer
 * test harness.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApiControllers;
using ApiControllers.Requests;
using Communication.BackupTasks;
using CoreStructure;
using CoreStructure.Communication;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.HighLevel.Exceptions;
using CoreStructure.HighLevelLogic;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.PostgreSQLBackup.Helpers;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.TransferTasksManagement;
using TransferGroupsComponents;
using Helpers;
using PostgreSQLBackup.Helpers;
using Tests.DbBackup;
using CoreStructure.TaskScheduler.Enums;
using DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions;
using HighLevel.Managers;
using MSSqlServerBackup;
using MSSqlServerBackup.MSSqlServerDbFacade.Interfaces;
using MSSqlServerBackup.MSSqlServerDbFacade.Providers;
using Schedules.Schedules;
using SynchDb;
using SynchDb.DomainReposities.DatabaseBackup;
using SynchDb.DomainReposities.Schedules;
using Tests.Api;
using Unity;
using Xunit;
using CoreScheduleType = CoreStructure.TaskScheduler.ScheduleType;
using ProfileConfiguration = CoreStructure.Configuration.ProfileConfiguration;

namespace Tests.Db
{
    /// <summary>
    /// A multi-database task created through the task service is stored in the local
    /// database with what the cloud answered; the cloud and the services a creation does not reach
    /// are doubles.
    /// </summary>
    [Collection("stand-in certificate")]
    public class MultiDbTaskServiceTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so every test works on its own database
        /// file and profile.
        /// </summary>
        private readonly LocalDatabase _db = new LocalDatabase();
        private readonly IUnityContainer _container;

        public MultiDbTaskServiceTests()
        {
            // Migration has to finish before the container is built, so the repositories it
            // resolves find the current schema; a constructor cannot await, so it blocks on the
            // task.
            _db.Migrate(new LocalDatabase.CountingScheduleMigrator()).GetAwaiter().GetResult();
            _container = _db.Container();
        }

        public void Dispose()
        {
            // The container is disposed first, while the database it was built over still exists.
            _container.Dispose();
            _db.Dispose();
        }

        /// <summary>
        /// Api id of the schedule seeded in Service(); Request() puts it in the schedule settings,
        /// so AddMultiTask finds that schedule by this id.
        /// </summary>
        private readonly Guid _scheduleApiId = Guid.NewGuid();
        /// <summary>
        /// Id carried by every AddMultiDbTask answer, so each created task is stored and read back
        /// under this same cloud id, including a task created again after a deletion.
        /// </summary>
        private readonly Guid _taskApiId = Guid.NewGuid();
        /// <summary>
        /// Every request the cloud double received, in order; the answer is built from the last
        /// one, and the duplicate-name test counts them.
        /// </summary>
        private readonly List<AddMultiDbTaskAPIModel> _sentToCloud = new List<AddMultiDbTaskAPIModel>();
        /// <summary>
        /// Handler for RemoveBackupTasks. The double's lambda reads this field on each call, so a
        /// test may replace it after Service() has registered the double; the default succeeds and
        /// records nothing.
        /// </summary>
        private Func<object[], object> _cloudRemoval = a => Task.CompletedTask;
        /// <summary>
        /// One double for the whole test: the run test adds StartDatabaseBackups and
        /// CompleteDatabaseBackup handlers to this same instance after Service() has registered its
        /// object.
        /// </summary>
        private readonly Fake<IBackupTasksClient> _cloud = new Fake<IBackupTasksClient>();

        /// <summary>
        /// New access options from the container's provider for each repository call.
        /// </summary>
        private IDbAccessOptions Options() => _container.Resolve<IDbOptionsProvider>().CreateOptions();

        // The task service as the user's container builds it, with the cloud's answers given here.
        private MultiDbTaskService Service()
        {
            // The schedule must exist locally before a task that refers to it by _scheduleApiId is
            // added; this is why each test calls Service() only once.
            _container.Resolve<ISchedulesRepositoryFacade>().AddDbSchedule(new DatabaseSchedule { Name = "Daily" }, _scheduleApiId, CoreScheduleType.Normal, NewScheduleType.PostgresSchedule, Options());
            // The AddMultiDbTask handler keeps the request, then answers with task id _taskApiId
            // and a single database under remote id 11.
            _container.RegisterInstance(_cloud.On("AddMultiDbTask", a =>
            {
                _sentToCloud.Add((AddMultiDbTaskAPIModel)a[0]);
                // The name is the one entry of DatabaseNames (an empty list when null) plus
                // SystemDatabaseNames; Single throws unless exactly one database is named. For
                // Request() this maps 11 to "ledger", and for the system-only scope 11 maps to
                // "postgres".
                return Task.FromResult(new BackupTasksAddMultiDbTaskResponse { Id = _taskApiId, Databases = new Dictionary<long, string> { [11] = (_sentToCloud.Last().Scope.DatabaseNames ?? new List<string>()).Concat(_sentToCloud.Last().Scope.SystemDatabaseNames).Single() } });
            }).On("RemoveBackupTasks", a => _cloudRemoval(a)).Object);
            // RecreateScheduleIfDeleted invokes the delegate it receives as its first argument, so
            // the work the service wraps in it runs at once.
            _container.RegisterInstance(new Fake<IScheduleHelper>().On("RecreateScheduleIfDeleted", a => ((Delegate)a[0]).DynamicInvoke()).Object);
            // The single-database backup service is the real DatabaseBackupManager, not an empty
            // double from the extension.
            _container.RegisterType<ISingleDbBackupService, DatabaseBackupManager>();
            _container.RegisterTaskManagementComponents();
            // The strategy calls IsRegistered on every resolve, so anything registered above, or
            // by a test before this call, resolves to its registration. Only the remaining
            // interfaces of the service's assembly become empty doubles.
            _container.AddExtension(new FakesOfWhatIsNotRegistered());
            return _container.Resolve<MultiDbTaskService>();
        }

        [Fact]
        public async Task AddMultiTask_StoresThePostgresTaskWithItsServerSettingsAndLogin_AndRefusesASecondOfTheSameName()
        {
            var service = Service();

            // AddMultiTask returns the local row id; the stored task is then read by the cloud's
            // id, and comparing the two ties the row to the cloud's answer.
            var localId = await service.AddMultiTask(Request(_scheduleApiId), CancellationToken.None);

            var stored = await _container.Resolve<IMultiDbTaskReadonlyRepository>().GetTaskWithAllRelatedData(Options(), _taskApiId);
            Assert.Equal(localId, stored.Id);
            Assert.Equal("Accounting", stored.Name);
            // The server row is the PostgreSQL one with the port from the request, so no SQL
            // Server row is referenced.
            Assert.Equal(5432, stored.ServerInfoPostgres.Port);
            Assert.Null(stored.ServerInfoSqlServerId);
            Assert.NotNull(stored.PostgresConfig);
            var ledger = Assert.Single(stored.BackupTasks);
            Assert.Equal("ledger", ledger.DatabaseName);
            // Remote id 11 is the key of the cloud double's Databases answer.
            Assert.Equal(11, ledger.BackupInfoIdOnServer);
            // The login is kept in the credentials store, not in the task.
            var credentials = (OrdinaryCredentials)_container.Resolve<ICredentialsStore>().TryFindCredentials((int)stored.CredentialsId.Value);
            Assert.Equal("backup", credentials.User);
            Assert.Equal("secret", credentials.Password);

            // With the same name again the service throws before calling the cloud, so only the
            // first request was ever sent.
            await Assert.ThrowsAsync<TaskNameAlreadyExistsException>(() => service.AddMultiTask(Request(_scheduleApiId), CancellationToken.None));
            Assert.Single(_sentToCloud);
        }

        [Fact]
        public async Task AddMultiTask_OfSelectedSystemDatabasesOnly_StoresTheTask()
        {
            var request = Request(_scheduleApiId);
            // No ordinary databases: DatabaseNames stays null, which the cloud double reads as an
            // empty list, and the one system database makes up the scope.
            request.Scope = new ScopeAPIModel { Type = ScopeType.SelectedDatabases, AutomaticallyAddNewDatabases = false, SystemDatabaseNames = new List<string> { "postgres" } };

            await Service().AddMultiTask(request, CancellationToken.None);

            var stored = await _container.Resolve<IMultiDbTaskReadonlyRepository>().GetTaskWithAllRelatedData(Options(), _taskApiId);
            Assert.Equal("postgres", Assert.Single(stored.BackupTasks).DatabaseName);
        }

        [Fact]
        public async Task DeleteMultiTask_RemovesTheTaskInTheCloudAndLocally_AndOneTheCloudNoLongerHasIsReportedAfterItsLocalRemoval()
        {
            var service = Service();
            var tasks = _container.Resolve<IMultiDbTaskReadonlyRepository>();
            var removedInCloud = new List<Guid>();
            // Assigned after Service() and still used, because the double reads _cloudRemoval on
            // each call; it records the ids the service asks the cloud to remove.
            _cloudRemoval = a => { removedInCloud.AddRange((List<Guid>)a[0]); return Task.CompletedTask; };
            var localId = await service.AddMultiTask(Request(_scheduleApiId), CancellationToken.None);

            await service.DeleteMultiTask(localId, CancellationToken.None);

            // The cloud receives exactly one id, the task's cloud id and not its local row id.
            Assert.Equal(_taskApiId, Assert.Single(removedInCloud));
            Assert.Null(await tasks.GetTask(Options(), _taskApiId));

            // Adding again under the same name and cloud id succeeds because the first task is
            // gone locally.
            localId = await service.AddMultiTask(Request(_scheduleApiId), CancellationToken.None);
            // The cloud now answers the removal with HTTP 404, as it does for a task it no longer
            // has.
            _cloudRemoval = a => throw new BackendCommunicationException("uid", new Uri("http://127.0.0.1/"), System.Net.Http.HttpMethod.Delete, null, null, System.Net.HttpStatusCode.NotFound);

            // The service reports the task as not found, yet the assertion after it shows the
            // local row was removed anyway.
            await Assert.ThrowsAsync<MultiDbTaskNotFoundException>(() => service.DeleteMultiTask(localId, CancellationToken.None));
            Assert.Null(await tasks.GetTask(Options(), _taskApiId));
        }

        [Fact]
        public void RunMultiDbBackup_DumpsThePostgresDatabase_SendsTheDumpToTheFileServer_AndTellsTheCloudTheBackupSucceeded_OrFailedOnceTheDatabaseIsGone()
        {
            // A scratch database on the loopback server; three rows give pg_dump a table with data
            // to write.
            var database = LoopbackPostgres.CreateDatabase("dbbackup_run");
            LoopbackPostgres.Execute(database, "CREATE TABLE entries (id int); INSERT INTO entries VALUES (1), (2), (3)");
            // The finally block drops the database whether the body passed or failed.
            try
            {
                // The harness supplies the file transfer server, its connector, the actions
                // factory, a temporary folder and a context, then runs this body with them.
                Tests.Rsync.SessionTransferTests.Run((server, connector, actions, folder, context) =>
                {
                    // The user's database backup, transfer and PostgreSQL registrations, as the user facade makes them;
                    // the file transfer server is the stand-in, and pg_dump is this machine's.
                    if (Helpers.Logging.IbardLogManager.ApplicationWideLogger == null)
                        Helpers.Logging.IbardLogManager.SetApplicationWideLogger(NLog.LogManager.CreateNullLogger());
                    // The container's user context is a double; its key and transfer-log paths are
                    // set under the harness folder before the user is handed to
                    // RegisterDatabaseBackupStuff.
                    var user = (UserContextDouble)_container.Resolve<ILoggedUserContext>();
                    user.CryptingStoreKeyFilePath = Path.Combine(folder, "keys");
                    user.UserTransferLogsDir = Path.Combine(folder, "logs");
                    // The profile's temporary path points into the harness folder as well.
                    _container.RegisterInstance(new ProfileConfiguration { TemporaryPath = folder });
                    _container.RegisterDatabaseBackupStuff(user);
                    _container.RegisterTaskGroupComponents();
                    _container.RegisterTransferComponents();
                    _container.RegisterFileBackupComponents();
                    _container.RegisterPostgresComponents();
                    _container.RegisterSingleton<IMSSQLServerProvider, MSSQLServerProvider>();
                    _container.RegisterCommunicationComponents();
                    // As the security components register the upload's encryption streams.
                    _container.RegisterSingleton<EncryptionStreams.Crypt.CryptingProperties>();
                    _container.RegisterType<IStreamDecoratorProviderFactory, MiddleLayer.Crypt.StreamDecoratorProviderFactory>(
                        new Unity.Injection.InjectionConstructor(new Unity.Injection.ResolvedParameter<EncryptionStreams.Crypt.CryptingProperties>(), true));
                    // Uploads use the harness's connector and actions, so the dump reaches the
                    // harness's file server.
                    _container.RegisterInstance(connector);
                    _container.RegisterInstance<IActionsAbstractFactory>(actions);
                    // pg_dump, pg_restore and psql come from the loopback server's tools folder.
                    _container.RegisterInstance<IPostgresPaths>(new WindowsPostgresPaths
                    {
                        PgDumpPath = Path.Combine(LoopbackPostgres.ToolsFolder, "pg_dump"),
                        PgRestorePath = Path.Combine(LoopbackPostgres.ToolsFolder, "pg_restore"),
                        PSQLPath = Path.Combine(LoopbackPostgres.ToolsFolder, "psql")
                    });
                    // Built only after every registration above, so both the service and the
                    // extension see them.
                    var service = Service();
                    // As the user's start begins the transfers.
                    _container.Resolve<IUploadTasksStatistics>().Start();
                    // The upload statistics are started first, then the transfer sessions; uploads
                    // need the sessions running before a backup is run.
                    _container.Resolve<ITransferTasksManager>().StartTransferSessions();
                    // Completed by the CompleteDatabaseBackup handler with its second argument,
                    // the status the service reports. TrySetResult ignores any later call.
                    var completed = new TaskCompletionSource<Status>();
                    // The cloud starts one backup for the task's cloud id, with a new backup id
                    // and target file id 5.
                    _cloud.On("StartDatabaseBackups", a => Task.FromResult(new StartBackupTaskInfoBackupTasksResponse
                    {
                        Tasks = new List<StartBackupTaskInfo> { new StartBackupTaskInfo
                        {
                            BackupTaskId = _taskApiId, BackupId = Guid.NewGuid(), BackupDate = DateTime.Now,
                            Target = new StartBackupTaskInfo.TargetInfo { FileId = 5 }
                        } }
                    })).On("CompleteDatabaseBackup", a => { completed.TrySetResult((Status)a[1]); return Task.CompletedTask; });

                    // This task points at the scratch database, using the loopback server's
                    // address, port and login.
                    var localId = service.AddMultiTask(Request(_scheduleApiId, database, LoopbackPostgres.Host, LoopbackPostgres.Port,
                        LoopbackPostgres.User, LoopbackPostgres.Password), CancellationToken.None).GetAwaiter().GetResult();
                    // The end of the backup is observed through the cloud double rather than
                    // through this call, and the test waits at most 90 seconds for it.
                    service.RunMultiDbBackup(new List<long> { localId }).GetAwaiter().GetResult();

                    Assert.True(completed.Task.Wait(TimeSpan.FromSeconds(90)), "the cloud was not told that the backup ended");
                    // The outcome must be Success. Below, stored file 1 on the file server must be
                    // a zip with one entry whose first five characters are PGDMP, the header
                    // pg_dump writes in its custom format.
                    Assert.Equal(Status.StatusOutcome.Success, completed.Task.Result.Outcome);
                    // The file server received the archive of the custom format dump that pg_dump wrote.
                    using (var archive = new System.IO.Compression.ZipArchive(new MemoryStream(server.StoredFile(1))))
                    using (var dump = new StreamReader(Assert.Single(archive.Entries).Open()))
                        Assert.Equal("PGDMP", new string(new[] { (char)dump.Read(), (char)dump.Read(), (char)dump.Read(), (char)dump.Read(), (char)dump.Read() }));

                    // Once its database is gone, a run fails in the dump, and the cloud is told so.
                    LoopbackPostgres.DropDatabase(database);
                    // A new completion source, since the first one is already completed and
                    // TrySetResult on it would do nothing.
                    completed = new TaskCompletionSource<Status>();
                    // Same task, but the dump now fails, so the cloud must receive an Error
                    // outcome.
                    service.RunMultiDbBackup(new List<long> { localId }).GetAwaiter().GetResult();
                    Assert.True(completed.Task.Wait(TimeSpan.FromSeconds(90)), "the cloud was not told that the second backup ended");
                    Assert.Equal(Status.StatusOutcome.Error, completed.Task.Result.Outcome);
                    // As sign-out stops the workflow host before the user's container goes.
                    ((IDisposable)_container.Resolve<MSSqlServerBackup.Workflow.Services.Interfaces.IDatabaseBackupStarter>()).Dispose();
                });
            }
            finally
            {
                // Runs after the body, whether it passed or failed.
                LoopbackPostgres.DropDatabase(database);
            }
        }

        [Fact]
        public async Task LocalRetention_OfATask_KeepsTheBackupsOfATaskWhoseNameBeginsWithItsName()
        {
            // A unique folder under the temp path serves as the task's local backup root.
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            var own = Directory.CreateDirectory(Path.Combine(root, "Sales-2024-01-01_00-00-00")).FullName;
            // This folder belongs to a task named "Sales EU". Its name also starts with "Sales",
            // but no dash and timestamp follow that prefix.
            var other = Directory.CreateDirectory(Path.Combine(root, "Sales EU-2024-01-01_00-00-00")).FullName;
            File.WriteAllText(Path.Combine(own, "ledger.bak"), "old");
            File.WriteAllText(Path.Combine(other, "ledger.bak"), "kept");
            // The cloud reports no files from restore points, so none of the local files is held
            // back by the cloud's list.
            var cloud = new Fake<IBackupTasksClient>().On("GetRemoteFilesFromRestorePointsAsync",
                a => Task.FromResult(new Communication.BackupTasks.Models.LocalBackupFilesInfo { BackupFilePaths = new List<string>() }));
            try
            {
                // Retention for task "Sales" under the root removes the file in its own run folder
                // and leaves the other task's file.
                await new MSSqlServerBackup.Services.LocalBackupService(cloud.Object, NLog.LogManager.CreateNullLogger())
                    .UpdateLocalBackupRetentionAsync(Guid.NewGuid(), root, "Sales");

                Assert.False(File.Exists(Path.Combine(own, "ledger.bak")));
                Assert.True(File.Exists(Path.Combine(other, "ledger.bak")));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void CompressedDump_WithDamagedData_IsNotValid()
        {
            // GetTempFileName creates an empty file; opening it in Update mode writes a new
            // archive into it.
            var archive = Path.GetTempFileName();
            try
            {
                using (var zip = System.IO.Compression.ZipFile.Open(archive, System.IO.Compression.ZipArchiveMode.Update))
                using (var entry = zip.CreateEntry("ledger.bak").Open())
                {
                    var dump = new byte[4096];
                    // The seed is fixed, so the bytes are the same on every run; random bytes
                    // barely compress, so the entry's data reaches well past offset 200.
                    new Random(7).NextBytes(dump);
                    entry.Write(dump, 0, dump.Length);
                }
                var bytes = File.ReadAllBytes(archive);
                // XOR with 0xFF inverts every bit of byte 200. That byte lies past the entry's
                // 40-byte local header (30 fixed bytes plus the 10-byte name), inside the
                // compressed data.
                bytes[200] ^= 0xFF;
                File.WriteAllBytes(archive, bytes);

                // ValidateFile reports the damaged archive as invalid by returning false rather
                // than by throwing.
                Assert.False(new MSSqlServerBackup.Workflow.Steps.SimpleZipValidator(NLog.LogManager.CreateNullLogger()).ValidateFile(archive, null));
            }
            finally
            {
                // File.Delete does nothing if the file is already gone.
                File.Delete(archive);
            }
        }

        [Fact]
        public void LocalBackups_MoveWithTheirTaskToItsNewFolder()
        {
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            // One run folder of task "Sales" under the old root, named by the task name, a dash
            // and a timestamp.
            var run = Directory.CreateDirectory(Path.Combine(root, "old", "Sales-2024-01-01_00-00-00")).FullName;
            File.WriteAllText(Path.Combine(run, "ledger.bak"), "dump");
            try
            {
                // The run folders move from the old root to a new root that does not exist yet,
                // keeping each folder's name.
                new MSSqlServerBackup.Services.LocalBackupService(new Fake<IBackupTasksClient>().Object, NLog.LogManager.CreateNullLogger())
                    .MoveAllLocalBackupFiles(Path.Combine(root, "old"), Path.Combine(root, "new"), "Sales");

                Assert.Equal("dump", File.ReadAllText(Path.Combine(root, "new", "Sales-2024-01-01_00-00-00", "ledger.bak")));
                // The source file is gone, so the folder was moved, not copied.
                Assert.False(File.Exists(Path.Combine(run, "ledger.bak")));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void ErrorHandling_OfARunWhoseTaskRunnerHasEnded_StillRemovesItsTemporaryFiles()
        {
            // An existing file takes the place of the compressed dump that the failed run left
            // behind.
            var archive = Path.GetTempFileName();
            try
            {
                // Remote id 11 and the occurrence identity tie the state to a multi-database run.
                var state = new MSSqlServerBackup.Workflow.State.DatabaseBackupState(11, Path.GetTempPath())
                {
                    IbardBackupTask = new MSSqlServerBackup.BackupConfiguration.DatabaseBackupTask { RemoteId = 11 },
                    MultiDbBackupOccurrenceLocalId = new MultiDbTaskOccurrenceIdentity(1, Guid.NewGuid(), Guid.NewGuid()),
                    CompressedFilePath = archive
                };
                // The runner provider is a new instance with no runner registered through it, so
                // the handler finds no runner for the occurrence; the remaining collaborators are
                // empty doubles.
                new MSSqlServerBackup.Workflow.Services.Impl.DatabaseBackupErrorHandler(new Fake<MSSqlServerBackup.Workflow.Services.Interfaces.ITranferGroupInRsyncRegistrationManager>().Object,
                        NLog.LogManager.CreateNullLogger(), new Fake<MSSqlServerBackup.Workflow.Services.Interfaces.IWorkflowCancellation>().Object,
                        new MSSqlServerBackup.Workflow.Services.Impl.MultiDbRunnerProvider(NLog.LogManager.CreateNullLogger(), null),
                        new MSSqlServerBackup.Workflow.State.BackupInformationWriterFactory())
                    .ManageError(new WorkflowCore.Models.WorkflowInstance { Data = state }, null, new Exception("dump failed"));

                // The compressed file is removed even though no runner was found.
                Assert.False(File.Exists(archive));
            }
            finally
            {
                // Removes the file if the handler did not.
                File.Delete(archive);
            }
        }

        [Fact]
        public async Task RegisteringTheTransferGroup_AfterAFailedAttempt_UnregistersTheGroupThatAttemptCreated()
        {
            // Real statistics built over doubles and nulls; they are started before the step
            // reports to them.
            var statistics = new TransferTaskManagerStatistics(new Tests.Sync.TransferGroupTests.UserContext(), null, null,
                new Fake<CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement.ISynchronizationDatabase>().Object, null, NLog.LogManager.CreateNullLogger(), new Fake<IDbOptionsProvider>().Object);
            statistics.Start();
            var registrations = new Fake<MSSqlServerBackup.Workflow.Services.Interfaces.ITranferGroupInRsyncRegistrationManager>();
            // The first RegisterInRsync call throws IOException and later calls succeed; this is
            // the call the assertion below reads through CallsOf(...).First().
            registrations.On("RegisterInRsync", a => registrations.CallsOf("RegisterInRsync").Count() == 1 ? throw new IOException("connection lost") : Task.CompletedTask);
            // A runner double whose MultipleDatabaseStateMonitor property returns a monitor
            // double; the provider double returns this runner for any remote id.
            var runner = new Fake<CoreStructure.MultiTaskTransferInformation.Interface.IMultiDbTaskRunner>().Set("MultipleDatabaseStateMonitor",
                new Fake<CoreStructure.MultiBackupTask.State.IMultiItemStateMonitor<Guid, long, CoreStructure.MultiBackupTask.State.Model.TransferInfo.ITransferInfo>>().Object);
            // The step gets the values a run's workflow would set: remote id 11, a temporary local
            // path, the profile's temp path and an occurrence identity.
            var step = new MSSqlServerBackup.Workflow.Steps.RegisterTransferGroupStep(new Fake<CoreStructure.FunctionalSubsystems.ISourceAccessManager>().Object, statistics, registrations.Object,
                NLog.LogManager.CreateNullLogger(), new Fake<CoreStructure.MultiTaskTransferInformation.Interface.IMultiDbRunnerProvider>().On("GetMultiDbTaskRunnerByBackupRemoteId", a => runner.Object).Object,
                new Fake<MSSqlServerBackup.Workflow.Services.Interfaces.IWorkflowCancellation>().Object, new Fake<MSSqlServerBackup.Workflow.Services.Interfaces.ITaskNameGenerator>().Object,
                new MSSqlServerBackup.Workflow.State.BackupInformationWriterFactory())
            {
                BackupInformation = new MSSqlServerBackup.Workflow.State.BackupProcessInformationState(),
                IbardBackupTask = new MSSqlServerBackup.BackupConfiguration.DatabaseBackupTask { RemoteId = 11, TemporaryLocalPath = "ledger" },
                ProfileTemporaryPath = Path.GetTempPath(),
                MultiDbTaskOccurrenceLocalId = new MultiDbTaskOccurrenceIdentity(1, Guid.NewGuid(), Guid.NewGuid())
            };

            // A single RunAsync covers both the failed registration and the attempt after it.
            await step.RunAsync(null);

            // Argument 0 of the first RegisterInRsync call is the group the failed attempt
            // created; exactly one UnregisterFromRsync call must get that same group.
            var failedAttemptsGroup = registrations.CallsOf("RegisterInRsync").First()[0];
            Assert.Equal(failedAttemptsGroup, Assert.Single(registrations.CallsOf("UnregisterFromRsync"))[0]);
        }

        /// <summary>
        /// Builds a request for a PostgreSQL task named "Accounting": one selected database, a
        /// login and password, retention of 7 backups, custom-format dump settings and the given
        /// schedule id. The defaults are the values the first test asserts.
        /// </summary>
        private static AddMultiDbTaskAPIModel Request(Guid scheduleApiId, string database = "ledger", string host = "127.0.0.1", int port = 5432,
            string login = "backup", string password = "secret") => new AddMultiDbTaskAPIModel
        {
            Name = "Accounting",
            Server = new ServerInfo { DbmsType = DbmsType.Postgres, Address = host, Port = port },
            Authentication = new AuthAPIModel { Type = AuthenticationType.Postgres, Login = login, Password = password },
            Scope = new ScopeAPIModel { Type = ScopeType.SelectedDatabases, AutomaticallyAddNewDatabases = false, DatabaseNames = new List<string> { database } },
            Retention = new RetentionApiModel { Type = RetentionType.NumberOfBackups, NumberOfBackups = 7 },
            ScheduleSettings = new ScheduleAPIModel(scheduleApiId),
            PostgresConfig = PostgresBackupRestoreTests.Config(PostgresBackupFormat.Custom),
        };

        /// <summary>
        /// Gives an empty double for every interface of the program that nothing registered, however deep it is asked
        /// for: the services of the agent's own container and of the sign-in that a creation or a run does not depend on.
        /// </summary>
        private sealed class FakesOfWhatIsNotRegistered : Unity.Extension.UnityContainerExtension
        {
            /// <summary>
            /// Registered at PreCreation, so the strategy can supply the object before Unity tries
            /// to construct the type.
            /// </summary>
            protected override void Initialize() => Context.Strategies.Add(new Strategy(), Unity.Builder.UnityBuildStage.PreCreation);

            private sealed class Strategy : Unity.Strategies.BuilderStrategy
            {
                public override void PreBuildUp(ref Unity.Builder.BuilderContext context)
                {
                    // Leaves alone anything already built, any class, interfaces from other
                    // assemblies, and any type registered under this name.
                    if (context.Existing != null || !context.Type.IsInterface || context.Type.Assembly != typeof(MultiDbTaskService).Assembly
                        || context.Container.IsRegistered(context.Type, context.Name))
                        return;
                    // Fake<T> is closed over the requested interface at run time, and dynamic
                    // reads its Object property without T being known at compile time.
                    context.Existing = ((dynamic)Activator.CreateInstance(typeof(Fake<>).MakeGenericType(context.Type))).Object;
                    // BuildComplete stops the remaining build stages, so Unity never tries to
                    // construct the interface itself.
                    context.BuildComplete = true;
                }
            }
        }
    }
}
