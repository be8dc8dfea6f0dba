/*
 * Tests the rules behind observed-root synchronization. ChangesTreeSifter merges a new changes
 * tree against a pending one, and SynchronizationRequestProcessor runs and retires a root's
 * requests. SynchronizationFlowProcessor counts backups per root and queues a full active search,
 * while BackupVerificationService reconciles local files with the server's missing-file list.
 * Library types with non-public constructors are built through reflection, passing arguments in
 * constructor order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BaseStructures;
using Communication.BackupTasks;
using Communication.BackupTasks.Models;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using GarraNia.Paths;
using GarraNia.Paths.LocalPaths;
using NLog;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TransferTasksManagement;
using Synchronization.ObserversCommon.Enums;
using Synchronization.ObserversCommon.Helpers;
using Synchronization.ObserversCommon.Models;
using Synchronization.ObserversCommon.SynchronizationRequests;
using Synchronization.ObserversCommon;
using Synchronization.Interfaces;
using Synchronization.Services;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using TransferGroupsComponents;
using Synchronization.Services.Validators;
using Xunit;

namespace Tests.Sync
{
    public class SynchronizationRulesTests
    {
        /// <summary>
        /// Every path sits under /data; P("") is /data itself and serves as the root path.
        /// </summary>
        private static IBardLocalPath P(string name) => new MountedLocalPath("/data/" + name);

        // The observers' changes tree is internal to the library: made as the observers make it.
        private static IQuickFSTree NewTree() =>
            (IQuickFSTree)Activator.CreateInstance(typeof(ChangesTreeSifter).Assembly.GetType("UsnJorunalReader.Exceptions.QuickFSTree"));

        [Fact]
        public void AChangeAlreadyPending_CancelsOrAbsorbsTheSamePathsNewChange()
        {
            // The observers record changes under their own names (AddFile, RemoveFile, UpdateFile);
            // the sifter reads them as Create, Delete and Update.
            var pending = NewTree();
            pending.AddRootedPath(P("new.txt"), QuickTreeAction.AddFile);
            pending.AddRootedPath(P("doc.txt"), QuickTreeAction.ModifyTimestampAndSize);
            pending.AddRootedPath(P("old.txt"), QuickTreeAction.UpdateFile);
            var added = NewTree();
            added.AddRootedPath(P("new.txt"), QuickTreeAction.RemoveFile);
            added.AddRootedPath(P("doc.txt"), QuickTreeAction.Modify);
            added.AddRootedPath(P("old.txt"), QuickTreeAction.RemoveFile);
            added.AddRootedPath(P("x" + IBardLocalPath.TemporaryFileExtension), QuickTreeAction.AddFile);

            // Sifting rewrites the actions in added against those in pending. New.txt, created
            // then removed, cancels to Nothing, and doc.txt's Modify is absorbed by the pending
            // timestamp-and-size change. The temporary-extension file becomes Nothing, and
            // old.txt, updated then removed, is left as Delete.
            ChangesTreeSifter.SiftChangesTree(added, pending);

            Assert.Equal(QuickTreeAction.Nothing, added.Find(P("new.txt")).QuickAction);
            Assert.Equal(QuickTreeAction.Nothing, added.Find(P("doc.txt")).QuickAction);
            Assert.Equal(QuickTreeAction.Nothing, added.Find(P("x" + IBardLocalPath.TemporaryFileExtension)).QuickAction);
            Assert.Equal(QuickTreeAction.Delete, added.Find(P("old.txt")).QuickAction);
            // HasAtLeast(1) true and HasAtLeast(2) false show that a single change survives the
            // sift.
            Assert.True(added.HasAtLeast(1));
            Assert.False(added.HasAtLeast(2));
        }

        /// <summary>
        /// Scripted request: Satisfy decides each TrySatisfyRequest outcome and defaults to
        /// RemoveRequest, while Runs and Disposals count calls. Its tree holds an ActiveSearch on
        /// /data/docs, and Bind and Unbind move State between BindedPending and Unbinded.
        /// </summary>
        private class Request : ISynchronizationRequest
        {
            public Func<AfterSatisfactionTrying> Satisfy = () => AfterSatisfactionTrying.RemoveRequest;
            public int Runs, Disposals;
            public IBardLocalPath LocalPath => P("docs");
            public IQuickFSTree ChangesTree { get; } = NewTree();
            public SynchronizationRequestState State { get; set; }
            public ITransferGroup BoundedGroup { get; private set; }
            public Request() => ChangesTree.AddRootedPath(LocalPath, QuickTreeAction.ActiveSearch);
            public void Bind(ITransferGroup group, ITransferGroupPreparingHandle handle) { BoundedGroup = group; State = SynchronizationRequestState.BindedPending; }
            public AfterSatisfactionTrying TrySatisfyRequest(ITransferToken token, IFileBackupStateMonitor monitor, PathExistenceCheckCache cache = null) { Runs++; return Satisfy(); }
            public void Unbind() { BoundedGroup = null; State = SynchronizationRequestState.Unbinded; }
            public bool IsRedundantTo(ISynchronizationRequest request) => false;
            public void SiftRequest(IQuickFSTree tree) { }
            public void Dispose() => Disposals++;
        }

        [Fact]
        public void ARootsRequests_RunInTheRunsGroup_AndLeaveTheRootOnlyWhenDone()
        {
            // ObservedRoot's constructor is non-public, so the root is created through reflection
            // as a one-way root over /data.
            var root = (ObservedRoot)Activator.CreateInstance(typeof(ObservedRoot), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { new Fake<ISynchronizationDatabase>().Object, P(""), SynchronizationType.OneWay, new Fake<CoreStructure.IDbOptionsProvider>().Object }, null);
            var done = new Request();
            var failing = new Request { Satisfy = () => throw new InvalidOperationException() };
            // This request starts Completed and is dropped without ever being run.
            var finished = new Request { State = SynchronizationRequestState.Completed };
            foreach (var request in new[] { done, failing, finished }) root.AddSynchronizationRequest(request);
            var processor = new SynchronizationRequestProcessor(LogManager.CreateNullLogger(),
                new Fake<CoreStructure.FunctionalSubsystems.ISourceAccessManager>().Object,
                new Fake<CoreStructure.FunctionalSubsystems.CredentialsStore.ICredentialsStore>().Object);
            var types = new[] { typeof(Request) };

            // With a null group no request runs, yet the completed one is already removed, leaving
            // done and failing on the root.
            processor.SatisfyRequests(P(""), root, null, null, null, types);
            Assert.Equal(0, done.Runs);
            Assert.Equal(2, root.SynchronizationRequests.Count);

            var group = new Fake<ITransferGroup>().Object;
            // With a group, done runs once, returns RemoveRequest, is disposed once and leaves the
            // root. Failing throws on its single run, is unbound and stays as the root's only
            // request.
            processor.SatisfyRequests(P(""), root, group, null, null, types);

            Assert.Equal(1, done.Runs);
            Assert.Equal(1, done.Disposals);
            Assert.Equal(1, failing.Runs);
            Assert.Equal(SynchronizationRequestState.Unbinded, failing.State);
            Assert.Equal(new ISynchronizationRequest[] { failing }, root.SynchronizationRequests);
        }

        [Fact]
        public void EveryFiftiethBackupOfARoot_QueuesAFullActiveSearch_OtherwiseItCountsOn()
        {
            ISynchronizationRoot node = null;
            // Each Backup call replaces node, so FindParentRootNode answers with the root node of
            // the run in progress.
            var db = new Fake<ISynchronizationDatabase>((m, a) => m == "FindParentRootNode" ? node : null);
            var collection = new ObservedRootCollection<ObservedRoot>();
            var factory = new SynchronizationObjectFactory(db.Object, collection, new Fake<CoreStructure.IDbOptionsProvider>().Object);
            // The helper is made by the synchronization manager only; here as the manager makes it.
            factory.ObserverHelper = (ObserverHelper)Activator.CreateInstance(typeof(ObserverHelper), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { db.Object, new Fake<ITransferTasksManager>().Object, new Fake<ITransferTasksFactory>().Object,
                    new Fake<ISynchronizationDatabaseHandlesManager>().Object, collection, new Fake<IUploadTasksStatistics>().Object,
                    factory, new TransferGroupTests.UserContext(), null, null, null, null, null, null, LogManager.CreateNullLogger() }, null);
            var requests = new Fake<ISynchronizationRequestProcessor>();
            var flow = new SynchronizationFlowProcessor(LogManager.CreateNullLogger(), db.Object, requests.Object);
            // Makes a fresh root node with the given counter and direction, creates and updates an
            // observed root over it, then runs the active-request flow once.
            ObservedRoot Backup(long counter, bool twoWay)
            {
                node = new Fake<ISynchronizationRoot>((m, a) => m == "get_BackupCounter" ? counter : m == "get_TwoWaySync" ? (object)twoWay
                    : m == "get_LocalPath" ? P("") : null).Object;
                var root = factory.CreateObservedRoot(P(""), SynchronizationType.OneWay);
                Assert.True(root.Update());
                flow.ProcessActiveSynchronizationRequests(P(""), root, null, null, null, factory);
                return root;
            }

            // Traced: a one-way root at 48 is stored as 49 with no request, and a one-way root at
            // 50 is stored as 0 and queues one ActiveSynchronizationRequest. A two-way root at 7
            // queues nothing and has 7 written back.
            Assert.Empty(Backup(48, false).SynchronizationRequests);
            Assert.IsType<ActiveSynchronizationRequest>(Backup(50, false).SynchronizationRequests.Single());
            Assert.Empty(Backup(7, true).SynchronizationRequests);

            Assert.Equal(new long[] { 49, 0, 7 }, db.CallsOf("UpdateBackupCounter").Select(a => (long)a[1]));
            // The request processor is reached on all three runs, including the two-way one.
            Assert.Equal(3, requests.CallsOf("SatisfyRequests").Count());
            // Only the run that queued the full search sets the active sync flag, and it sets it
            // to true.
            Assert.Equal(true, db.CallsOf("UpdateActiveSyncFlag").Single()[1]);
        }

        /// <summary>
        /// Synchronized-file fake exposing path, database id and last transfer status; the id may
        /// be null.
        /// </summary>
        private static ISynchronizedFile File(string name, long? id, LastTransferStatus status) =>
            new Fake<ISynchronizedFile>((m, a) => m == "get_LocalPath" ? P(name) : m == "get_DatabaseId" ? id
                : m == "get_LastTransferStatus" ? (object)status : null).Object;

        [Fact]
        public async Task BackupVerification_FlagsTheFilesTheServerMisses_AndDropsLocalOnesItNeverSaw()
        {
            // Files a and b have ids and are candidates for the server, while c has a null id.
            var files = new List<ISynchronizedFile>
            {
                File("a.txt", 1, LastTransferStatus.Synchronized),
                File("b.txt", 2, LastTransferStatus.WaitingToUpload),
                File("c.txt", null, LastTransferStatus.WaitingToUpload),
            };
            var db = new Fake<ISynchronizationDatabase>((m, a) => m == "GetAllFilesBelow" ? files : null);
            // The client reports id 2 as missing for any call.
            var client = new Fake<IBackupTasksClient>((m, a) =>
                Task.FromResult(new VerifyBackupFilesResponse { MissingFileIds = new List<long> { 2 } }));
            var root = new Fake<ISynchronizationRoot>((m, a) => m == "get_LocalPath" ? new MountedLocalPath("/data") : null);
            var backupId = Guid.NewGuid();

            await new BackupVerificationService(db.Object, client.Object, LogManager.CreateNullLogger())
                .VerifyBackupFiles(backupId, root.Object);

            var sent = client.CallsOf("VerifyBackupFiles").Single();
            Assert.Equal(backupId, sent[0]);
            // Only non-null ids are sent, in file order, so c is left out of the request and
            // deleted locally instead.
            Assert.Equal(new long[] { 1, 2 }, (List<long>)sent[1]);
            Assert.Equal(P("c.txt"), db.CallsOf("DeleteElement").Single()[0]);
            var update = db.CallsOf("UpdateTransferStatus").Single();
            Assert.Equal(P("b.txt"), update[0]);
            // The missing file keeps WaitingToUpload with MissingOnBackupServer OR-ed in. File a,
            // which was not reported missing, gets no update.
            Assert.Equal(LastTransferStatus.WaitingToUpload | LastTransferStatus.MissingOnBackupServer, update[1]);
            Assert.Equal(true, db.CallsOf("UpdateActiveSyncFlag").Single()[1]);
        }
    }
}
