/*
 * Checks that recovery infos registered with one manager are kept in a database file under a
 * per-test temp folder, and that a later manager opened on the same file replays them. Each
 * recovered info adds its file name to a static queue and returns the outcome it was built with,
 * which decides whether it stays stored. Open builds a manager and registers a factory that
 * accepts InterruptedUpload and its subclasses. The tests open, use and dispose managers one after
 * another, so each later manager starts from what the previous one left in the file.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using CoreStructure.CrashRecovery;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CrashRecoveryLib;
using DatabaseCommon;
using NLog;
using Xunit;

namespace Tests.Managers
{
    /// <summary>Interrupted operations are kept in the crash recovery database and replayed after a restart.</summary>
    public class CrashRecoveryManagerTests : IDisposable
    {
        /// <summary>
        /// Static because replayed infos come back from the database as newly deserialized objects,
        /// so state held by the test's own instances would not reach them; both tests add to it, so
        /// each test asserts only on its own names.
        /// </summary>
        private static readonly ConcurrentQueue<string> Replayed = new ConcurrentQueue<string>();
        /// <summary>
        /// A new Guid for each test instance keeps separate runs from sharing a database file.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "crash-recovery-" + Guid.NewGuid().ToString("N"));

        public CrashRecoveryManagerTests() => Directory.CreateDirectory(_folder);

        public void Dispose() => Directory.Delete(_folder, true);

        private CrashRecoveryManager Open()
        {
            var manager = new CrashRecoveryManager(new LocalDatabaseCreationHandle(new SlimLockableDatabase(), Path.Combine(_folder, "crash.db")),
                new UserContextDouble(), LogManager.CreateNullLogger());
            // Every manager this helper returns has the factory registered before the test calls
            // Register or Load on it.
            manager.RegisterFactory(new AnyInfoFactory());
            return manager;
        }

        [Fact]
        public void AfterARestartTheStoredOperationsAreReplayed_AndOnlyThoseThatSucceededAreForgotten()
        {
            using (var beforeCrash = Open())
            {
                beforeCrash.Register(new InterruptedUpload("done.txt", BehaviourAfterRecovery.RemoveInfoFromMemoryAndDatabase));
                beforeCrash.Register(new InterruptedUpload("retry.txt", BehaviourAfterRecovery.KeepInfoInDatabase));
            }

            // A second manager on the same file plays the restarted process; Load reads back what
            // the first manager stored.
            using (var afterRestart = Open())
            {
                afterRestart.Load();
                afterRestart.DoRecovery(CrashRecoveryCycleType.INITIALIZATION);
            }

            Assert.Contains("done.txt", Replayed);
            Assert.Contains("retry.txt", Replayed);
            // A third manager shows what the recovery cycle left stored: done.txt asked to be
            // removed, and retry.txt asked to stay.
            using (var nextStart = Open())
            {
                // Entries are keyed by the info object itself, which is why Key is cast.
                var left = Assert.Single(nextStart.GetInfoCollection());
                Assert.Equal("retry.txt", ((InterruptedUpload)left.Key).FileName);
            }
        }

        [Fact]
        public void AnOperationMarkedForReconnectionWaitsThroughPeriodicCycles_AndRunsWhenTheConnectionReturns()
        {
            using (var manager = Open())
            {
                manager.Register(new UploadAfterReconnect("offline.txt"));

                // The class attribute limits this info to RECONNECT cycles, so a PERIODIC cycle
                // passes over it and it stays registered.
                manager.DoRecovery(CrashRecoveryCycleType.PERIODIC);
                Assert.DoesNotContain("offline.txt", Replayed);

                manager.DoRecovery(CrashRecoveryCycleType.RECONNECT);
                Assert.Contains("offline.txt", Replayed);
                // The subclass constructor fixes the outcome to RemoveInfoFromMemoryAndDatabase,
                // so the info is gone once it has run.
                Assert.Empty(manager.GetInfoCollection());
            }
        }

        /// <summary>
        /// Serializable so instances can be written to the recovery database and read back.
        /// </summary>
        [Serializable]
        public class InterruptedUpload : ICrashRecoveryInfo
        {
            private readonly BehaviourAfterRecovery _outcome;

            public InterruptedUpload(string fileName, BehaviourAfterRecovery outcome)
            {
                FileName = fileName;
                _outcome = outcome;
            }

            public string FileName { get; }

            /// <summary>
            /// Replaying records the name and returns the fixed outcome; the handle is not used.
            /// </summary>
            public BehaviourAfterRecovery Recover(ICrashRecoveryInfoHandle crashRecoveryHandle)
            {
                Replayed.Enqueue(FileName);
                return _outcome;
            }

            public void Dispose() { }
        }

        [Serializable]
        [CrashRecoveryCycle(RecoveryCycleTypes = CrashRecoveryCycleType.RECONNECT)]
        public class UploadAfterReconnect : InterruptedUpload
        {
            public UploadAfterReconnect(string fileName) : base(fileName, BehaviourAfterRecovery.RemoveInfoFromMemoryAndDatabase) { }
        }

        private class AnyInfoFactory : ICrashRecoveryFactory
        {
            /// <summary>
            /// IsAssignableFrom also accepts UploadAfterReconnect, so one factory covers both test
            /// types.
            /// </summary>
            public bool CanHandleType(Type t) => typeof(InterruptedUpload).IsAssignableFrom(t);
            public void Initialize(ICrashRecoveryInfo crashRecoveryInfo) { }
        }
    }
}
