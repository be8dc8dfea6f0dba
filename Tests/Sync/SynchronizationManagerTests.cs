/*
 * Drives SynchronizationManager through its public calls with faked collaborators, then checks
 * which calls reached the database, connection tester, error handler, transfer group and
 * preparation service. Each test creates a fresh temporary directory and a roots list that the
 * faked database serves back. It then gets a started manager from Manager and adds a root, syncs
 * it, or runs a backup search over a multi-root task. Fakes answer member calls through a lambda
 * keyed on the member name, with property getters appearing as get_ names. CallsOf reads back the
 * argument arrays a member was called with.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BaseStructures;
using CoreStructure;
using CoreStructure.Configuration;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TransferTasksManagement;
using Communication.FilesMicroService;
using GarraNia.Paths.LocalPaths;
using Helpers.Chron;
using NLog;
using Synchronization;
using Synchronization.Interfaces;
using Synchronization.Interfaces.Creators;
using Synchronization.Interfaces.Validators;
using Synchronization.Services.Creators;
using Synchronization.ObserversCommon.Models;
using TransferGroupsComponents;
using WebSocketCommunication.Dispatchers;
using Xunit;

namespace Tests.Sync
{
    public class SynchronizationManagerTests
    {
        /// <summary>
        /// Fake root whose LocalPath is the given directory and whose RemoteId is 7. The lambda
        /// yields null for any other member.
        /// </summary>
        private static ISynchronizationRoot Root(string dir) =>
            new Fake<ISynchronizationRoot>((m, a) => m == "get_LocalPath" ? new MountedLocalPath(dir) : m == "get_RemoteId" ? 7L : null).Object;

        /// <summary>
        /// The fake holds the shared roots list by reference, so roots added after the manager is
        /// built are still returned by GetRootElements. FindParentRootNode matches on the first
        /// argument's path and throws through First if no root has it. The Fake itself is returned
        /// rather than its Object, so tests can read its recorded calls.
        /// </summary>
        private static Fake<ISynchronizationDatabase> Database(List<ISynchronizationRoot> roots) =>
            new Fake<ISynchronizationDatabase>((m, a) => m == "GetRootElements" ? roots
                : m == "FindParentRootNode" ? roots.First(r => r.LocalPath.Equals(a[0]))
                : m == "GetAllUSNTrackingData" ? new List<USNJournalTrackingData>() : null);

        // The manager as the user's container makes it, started as the user's sign-in starts it.
        private static ISynchronizationManager Manager(Fake<ISynchronizationDatabase> db, string dir, IConnectionTester tester = null,
            IFileStateMonitorInitializer monitors = null, ISynchronizationErrorHandler errors = null, IBackupPreparationService preparation = null,
            ITransferGroupInitializer groups = null)
        {
            var logger = LogManager.CreateNullLogger();
            // Two dependencies are passed as null. Tester, monitors, errors and preparation also
            // stay null unless a test supplies them, while the transfer group initializer falls
            // back to a fake. The handles manager fake returns a new MemoryStream for any call,
            // and the profile configuration file lives in the test directory.
            var manager = new SynchronizationManager(new Fake<ISourceAccessManager>().Object, new Fake<ICredentialsStore>().Object, db.Object,
                new Fake<ITransferTasksManager>().Object, new Fake<ITransferTasksFactory>().Object, new Fake<IUploadTasksStatistics>().Object,
                new Fake<ISynchronizationDatabaseHandlesManager>((m, a) => new MemoryStream()).Object, new ChronMaster(logger),
                ProfileConfiguration.Open(Path.Combine(dir, "profile.config"), logger), new TransferGroupTests.UserContext(),
                new Fake<IStreamDecoratorProviderFactory>().Object, new Fake<IFileSystemInfoCache>().Object, new Fake<IRemoteServiceClient>().Object,
                null, null, new Fake<IFileBackupMonitorProvider>().Object, logger, new Fake<IDbOptionsProvider>().Object, tester,
                groups ?? new Fake<ITransferGroupInitializer>().Object, monitors, errors, new Fake<ISynchronizationFlowProcessor>().Object, preparation);
            // Start runs before the manager is returned, so every test receives a started manager.
            manager.Start(CancellationToken.None);
            return manager;
        }

        /// <summary>
        /// Adding a root with true must reach the database as exactly one UpdateActiveSyncFlag
        /// call, whose first two arguments are that root's path and true.
        /// </summary>
        [Fact]
        public void ANewBackupRoot_IsObservedAndQueuedForItsFirstFullSearch()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var roots = new List<ISynchronizationRoot>();
            var db = Database(roots);
            var manager = Manager(db, dir);
            // The root joins the shared list only after Start, so the list is empty while Start
            // runs.
            roots.Add(Root(dir));

            manager.AddSynchronizationRoot(roots[0].LocalPath, true);

            Assert.Equal(new object[] { roots[0].LocalPath, true }, db.CallsOf("UpdateActiveSyncFlag").Single().Take(2));
        }

        /// <summary>
        /// The root fake answers null for RemoteId, yet SynchronizeNow must still reach the
        /// transfer group's OnReportSSNActConfirmed exactly once.
        /// </summary>
        [Fact]
        public void SyncNow_RunsOnARootWithNoRemoteIdYet()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var roots = new List<ISynchronizationRoot> { new Fake<ISynchronizationRoot>((m, a) => m == "get_LocalPath" ? new MountedLocalPath(dir) : null).Object };
            // A real FileStateMonitorInitializer built over fakes, where the backup-run tests
            // below fake the initializer instead.
            var monitors = new FileStateMonitorInitializer(new Fake<ISynchronizationDatabase>().Object, new Fake<IDbOptionsProvider>().Object,
                new Fake<INonBlockindMessageDispatcher>().Object, new Fake<IKafkaSender>().Object, new Fake<IScheduleService>().Object,
                new Synchronization.Providers.FileBackupMonitorProvider(null), LogManager.CreateNullLogger());
            var group = new Fake<ITransferGroup>();
            // Every InitialiseTransferGroup call returns the same group fake, so the assertion
            // counts calls made during the whole sync.
            var manager = Manager(Database(roots), dir, monitors: monitors,
                groups: new Fake<ITransferGroupInitializer>((m, a) => m == "InitialiseTransferGroup" ? group.Object : null).Object);
            manager.AddSynchronizationRoot(roots[0].LocalPath, true);

            manager.SynchronizeNow(roots[0].LocalPath);

            Assert.Single(group.CallsOf("OnReportSSNActConfirmed"));
        }

        /// <summary>
        /// Root a fails while its transfer group is initialised. The run must report a to the error
        /// handler and still carry root b through the connection test, group obsoletion check and
        /// result processing, with the search returning true.
        /// </summary>
        [Fact]
        public async Task ABackupRun_GoesOnWithTheNextRoot_WhenOneFails()
        {
            // Each directory sits under its own random parent, so the two roots never share a
            // path. Manager receives dirs[0] only for its profile configuration file.
            var dirs = new[] { "a", "b" }.Select(n => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), n)).FullName).ToArray();
            var roots = dirs.Select(Root).ToList();
            var db = Database(roots);
            // Each initializer call returns a fresh monitor from FileBackupRunTests.Monitor.
            var monitors = new Fake<IFileStateMonitorInitializer>((m, a) =>
                FileBackupRunTests.Monitor(new Fake<ISynchronizationDatabase>().Object, new Synchronization.Providers.FileBackupMonitorProvider(null)));
            var group = new Fake<ITransferGroup>();
            // The second argument is the SynchronizationRootWithUploadTasks. Comparing its
            // SynchronizationRoot by reference singles out the first root, whose call throws
            // IOException from a throw expression. PrepareBackupEnvironment completes at once.
            var preparation = new Fake<IBackupPreparationService>((m, a) =>
                m == "InitializeTransferGroupForRoot" ? (((SynchronizationRootWithUploadTasks)a[1]).SynchronizationRoot == roots[0] ? throw new IOException() : group.Object)
                : m == "PrepareBackupEnvironment" ? Task.CompletedTask : null);
            var errors = new Fake<ISynchronizationErrorHandler>();
            var tester = new Fake<IConnectionTester>();
            var manager = Manager(db, dirs[0], tester.Object, monitors.Object, errors.Object, preparation.Object);

            var task = new MultiFileTaskWithSynchronizationRoots(1, Guid.NewGuid(), "files", null, null, roots);
            Assert.True(await manager.SearchBackupChanges(new List<GarraNia.Models.BackupDiffs>(), task, Guid.NewGuid(), false));

            // Index 2 of HandleSynchronizationException's arguments is the failing root's path.
            // Single also shows root b raised no error.
            Assert.Equal(roots[0].LocalPath, errors.CallsOf("HandleSynchronizationException").Single()[2]);
            // TestConnection is called only for root b, so root a's failure ended its turn before
            // any connection test.
            Assert.Equal(roots[1].LocalPath, tester.CallsOf("TestConnection").Single()[0]);
            // Only root b obtained the group fake, so one obsoletion check and one
            // ProcessBackupResults call belong to it.
            Assert.Single(group.CallsOf("CheckGroupObsoletion"));
            Assert.Single(preparation.CallsOf("ProcessBackupResults"));
        }

        // Hands out a preparing handle with the root's group, as the service does, then fails to prepare the backup's environment.
        private class FailingPreparation : IBackupPreparationService
        {
            /// <summary>
            /// Kept as a field so the test can count ReleaseHandle calls on the exact handle that
            /// was handed out.
            /// </summary>
            public readonly Fake<ITransferGroupPreparingHandle> Handle = new Fake<ITransferGroupPreparingHandle>();

            public ITransferGroup InitializeTransferGroupForRoot(FileStateMonitor monitor, SynchronizationRootWithUploadTasks root, out ITransferGroupPreparingHandle preparingHandle)
            {
                preparingHandle = Handle.Object;
                return new Fake<ITransferGroup>().Object;
            }

            /// <summary>
            /// Returns a faulted task instead of throwing, so the IOException surfaces only when
            /// the caller awaits it.
            /// </summary>
            public Task PrepareBackupEnvironment(bool requireBackupVerification, Guid backupId, SynchronizationRootWithUploadTasks root) =>
                Task.FromException(new IOException());

            /// <summary>
            /// The remaining members are inert: they report no cancellation, create no diffs and
            /// process no results.
            /// </summary>
            public bool IsCancellationRequested(IFileBackupStateMonitor monitor) => false;
            public BackupDiffsWithUploadTasks CreateBackupDiffsWithUploadTasks(ISynchronizationRoot rootNode) => null;
            public void ProcessBackupResults(List<GarraNia.Models.BackupDiffs> backupDiffs, SynchronizationRootWithUploadTasks root,
                BackupDiffsWithUploadTasks backupDiffsWithUploadTasks, ITransferGroup transferGroup, FileStateMonitor monitor) { }
        }

        /// <summary>
        /// Preparation hands out Handle and then fails to prepare the environment. After the search
        /// the handle must have been released exactly once; the search's return value is not
        /// checked.
        /// </summary>
        [Fact]
        public async Task ARootsPreparingHandle_IsReleased_WhenItsBackupEnvironmentFailsToPrepare()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var roots = new List<ISynchronizationRoot> { Root(dir) };
            var monitors = new Fake<IFileStateMonitorInitializer>((m, a) =>
                FileBackupRunTests.Monitor(new Fake<ISynchronizationDatabase>().Object, new Synchronization.Providers.FileBackupMonitorProvider(null)));
            var preparation = new FailingPreparation();
            var manager = Manager(Database(roots), dir, new Fake<IConnectionTester>().Object, monitors.Object, new Fake<ISynchronizationErrorHandler>().Object, preparation);

            var task = new MultiFileTaskWithSynchronizationRoots(1, Guid.NewGuid(), "files", null, null, roots);
            await manager.SearchBackupChanges(new List<GarraNia.Models.BackupDiffs>(), task, Guid.NewGuid(), false);

            Assert.Single(preparation.Handle.CallsOf("ReleaseHandle"));
        }
    }
}
