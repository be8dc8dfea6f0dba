/*
 * Runs TransferTasksManager end to end over the rsync setup that SessionTransferTests.Run
 * provides. Engine wires the manager, task factory, statistics and a fake synchronization database
 * the way the program's registrations join them. Tests create tasks through Engine, queue them
 * with AddToQueue, then poll Ended until each task leaves its session's queue. Together the tests
 * cover an upload and download round trip, overwriting under an existing remote id, vanished
 * files, a refused token, an immediate batch with a duplicate task, and a pause and resume made
 * during a task's action.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using BackupManagement;
using BackupManagement.SourceAccess;
using CoreStructure.FunctionalSubsystems;
using BaseStructures;
using CoreStructure.Configuration;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.RemoteCommunication;
using CoreStructure.TransferTasksManagement;
using FileBackup;
using FileBackup.TransferTaskManagement;
using GarraNia.Paths;
using Helpers.Enums;
using NLog;
using RsyncCommunication;
using RsyncCommunication.Actions;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using SynchDb.Models;
using TransferGroupsComponents;
using Tests.Sync;
using Xunit;

namespace Tests.Transfer
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel with one another.
    /// </summary>
    [Collection("stand-in certificate")]
    public class TransferTasksManagerTests
    {
        [Fact]
        public void ALocalFile_IsUploadedAndDownloadedByTasksThatTheManagerRuns()
        {
            // Run hands the callback the server, connector, actions factory, a working folder and
            // the logged user context; every assertion happens inside the callback.
            Tests.Rsync.SessionTransferTests.Run((server, connector, actions, folder, context) =>
            {
                var engine = new Engine(connector, actions, context);
                var content = new byte[70000];
                // A fixed seed makes the 70000 bytes the same on every run.
                new Random(9).NextBytes(content);
                var upload = engine.Upload(Path.Combine(folder, "report.bin"), content, engine.Manager.GetUploadToken());
                Assert.True(engine.Manager.AddToQueue(upload));
                Assert.Equal(TransferStatus.Completed, Ended(upload));
                // The cast reaches RemoteFileId, which the upload task holds once it completes.
                var remoteId = ((BackupManagement.TransferTasks.BaseUploadTransferTask)upload).RemoteFileId.Value;
                Assert.Equal(content, server.StoredFile(remoteId));
                // The fake database records every call, and the fifth argument of
                // AddToSynchronizationAsNonRoot must be the new remote id.
                Assert.Contains(engine.Database.CallsOf("AddToSynchronizationAsNonRoot"), args => Equals(args[4], remoteId));

                var restored = Path.Combine(folder, "restored.bin");
                // The download is addressed only by remote id and the expected size.
                var download = engine.Download(restored, remoteId, content.Length);
                Assert.True(engine.Manager.AddToQueue(download));
                Assert.Equal(TransferStatus.Completed, Ended(download));
                Assert.Equal(content, File.ReadAllBytes(restored));
            });
        }

        [Fact]
        public void AFileChangedSinceItsBackup_IsOverwrittenUnderItsRemoteId()
        {
            Tests.Rsync.SessionTransferTests.Run((server, connector, actions, folder, context) =>
            {
                var engine = new Engine(connector, actions, context);
                var file = Path.Combine(folder, "report.bin");
                var content = new byte[70000];
                new Random(4).NextBytes(content);
                var first = engine.Upload(file, content, engine.Manager.GetUploadToken());
                engine.Manager.AddToQueue(first);
                Assert.Equal(TransferStatus.Completed, Ended(first));
                // From now on the fake database's GetElementData reports this id, so the second
                // upload finds the file already backed up.
                engine.KnownRemoteId = ((BackupManagement.TransferTasks.BaseUploadTransferTask)first).RemoteFileId;

                // Zeroes bytes 30000 through 32999, so the file changes in the middle while
                // keeping its 70000-byte length.
                Array.Copy(new byte[3000], 0, content, 30000, 3000);
                var second = engine.Upload(file, content, engine.Manager.GetUploadToken());
                engine.Manager.AddToQueue(second);
                Assert.Equal(TransferStatus.Completed, Ended(second));

                // The changed file must be stored under the same remote id rather than a new one.
                Assert.Equal(engine.KnownRemoteId, ((BackupManagement.TransferTasks.BaseUploadTransferTask)second).RemoteFileId);
                Assert.Equal(content, server.StoredFile(engine.KnownRemoteId.Value));
            });
        }

        [Fact]
        public void MissingFiles_StopTheirTasksWithNothingLeft_AndAnUploadWithAnInvalidatedTokenIsRefused()
        {
            Tests.Rsync.SessionTransferTests.Run((server, connector, actions, folder, context) =>
            {
                var engine = new Engine(connector, actions, context);
                var gone = Path.Combine(folder, "gone.bin");
                // Upload writes the file before creating the task, so deleting it next leaves the
                // task pointing at a file that no longer exists when it runs.
                var upload = engine.Upload(gone, new byte[10], engine.Manager.GetUploadToken());
                File.Delete(gone);
                Assert.True(engine.Manager.AddToQueue(upload));
                Assert.Equal(TransferStatus.Stopped, Ended(upload));
                // One failed task is enough to mark the whole group's outcome as Error.
                Assert.Equal(TransferGroupOutcome.Error, engine.Group.Outcome);

                var restored = Path.Combine(folder, "restored.bin");
                // No upload in this test created remote id 404, and the download must stop.
                var download = engine.Download(restored, 404, 10);
                Assert.True(engine.Manager.AddToQueue(download));
                Assert.Equal(TransferStatus.Stopped, Ended(download));
                // Only the logs entry may remain, which shows that the stopped download left no
                // restored.bin or partial file behind.
                Assert.Equal(new[] { Path.Combine(folder, "logs") }, Directory.GetFileSystemEntries(folder));

                var token = engine.Manager.GetUploadToken();
                // The token was issued before the invalidation, so the manager must refuse the
                // task and AddToQueue must return false.
                engine.Tokens.InvalidateTokens();
                Assert.False(engine.Manager.AddToQueue(engine.Upload(Path.Combine(folder, "late.bin"), new byte[10], token)));
            });
        }

        [Fact]
        public void AnImmediateBatch_ReturnsWhenItsAcceptedTaskEnds_ThoughTheSessionRefusesItsTwin()
        {
            Tests.Rsync.SessionTransferTests.Run((server, connector, actions, folder, context) =>
            {
                var engine = new Engine(connector, actions, context);
                var file = Path.Combine(folder, "report.bin");
                var first = (IUploadTransferTask)engine.Upload(file, new byte[70000], engine.Manager.GetUploadToken());
                // The twin targets the same file with its own token.
                var twin = (IUploadTransferTask)engine.Upload(file, new byte[70000], engine.Manager.GetUploadToken());
                // The batch runs on a pool thread so the wait below can give up after 30 seconds
                // instead of hanging the test.
                var batch = System.Threading.Tasks.Task.Run(() => engine.Manager.ExecuteTasksImmediately(new System.Collections.Generic.List<IUploadTransferTask> { first, twin }));
                Assert.True(batch.Wait(TimeSpan.FromSeconds(30)));
                Assert.Equal(TransferStatus.Completed, first.Status);
                // The twin is refused, yet the batch still returns once the first task ends.
                Assert.Equal(QueueStatus.Rejected, twin.QueueStatus);
            });
        }

        [Fact]
        public void ATaskPausedAndResumedDuringItsAction_ResumesTheSessionItPaused()
        {
            Tests.Rsync.SessionTransferTests.Run((server, connector, actions, folder, context) =>
            {
                var target = Path.Combine(folder, "restored.bin");
                // An existing target exercises the Overwrite decision that Download passes.
                File.WriteAllBytes(target, new byte[10]);
                var task = new Engine(connector, actions, context).Download(target, 1, 10);
                // The fake session returns null for every call; inside PerformAction it pauses and
                // resumes the task, so both happen while the task's action is under way.
                var session = new Fake<IRemoteActionSession>((method, args) =>
                {
                    if (method == "PerformAction") { task.Pause(); task.Resume(); }
                    return null;
                });
                // The assertions follow at once, so the test relies on Start returning only after
                // the action ran.
                task.Start(session.Object);
                // The task must forward Pause and then Resume to the session it was started on, in
                // that order.
                Assert.Equal(new[] { "Pause", "Resume" }, session.Calls.Select(c => c.Method).Where(m => m == "Pause" || m == "Resume"));
                Assert.Equal(TransferStatus.Completed, task.Status);
            });
        }

        /// <summary>
        /// Waits until the task has left its session's queue, and gives the status it ended with.
        /// </summary>
        static TransferStatus Ended(ITransferTask task)
        {
            // Polling every 50 ms until a 30-second deadline gives at most about 600 checks.
            var deadline = DateTime.Now.AddSeconds(30);
            while (task.QueueStatus != QueueStatus.Left && DateTime.Now < deadline)
                Thread.Sleep(50);
            // On timeout this fails here instead of returning a status from a task that is still
            // running.
            Assert.Equal(QueueStatus.Left, task.QueueStatus);
            return task.Status;
        }

        /// <summary>
        /// The transfer tasks manager and factory, joined as the program's registrations join them,
        /// over the source connection that the source access manager gives a local folder; the synchronization database knows every file
        /// under a folder of remote id 1, with the remote id it is given.
        /// </summary>
        class Engine
        {
            readonly ILogger _logger = LogManager.CreateNullLogger();
            readonly TransferTasksFactory _factory;
            readonly ISourceConnection _source;
            /// <summary>
            /// The manager shares this repository, so tests can invalidate tokens it has already
            /// issued.
            /// </summary>
            public readonly SimpleTokenRepository Tokens = new SimpleTokenRepository();
            public readonly TransferTasksManager Manager;
            public readonly ITransferGroup Group;
            /// <summary>
            /// The remote id that the synchronization database holds for a file, once it was uploaded.
            /// </summary>
            public long? KnownRemoteId;
            public readonly Fake<ISynchronizationDatabase> Database;

            public Engine(IRSyncConnector connector, RemoteActionsFactory actions, ILoggedUserContext context)
            {
                // GetElementData returns a file with id KnownRemoteId under a directory with id 1,
                // and every other method returns null.
                var database = (Database = new Fake<ISynchronizationDatabase>((method, args) =>
                    method == "GetElementData" ? new IbardFile { DatabaseId = KnownRemoteId, Parent = new IbardDirectory { DatabaseId = 1 } } : null)).Object;
                var statistics = new TransferTaskManagerStatistics(context, connector, actions, database, null, _logger, null);
                // The statistics are started before the manager and factory are built on top of
                // them.
                statistics.Start();
                Manager = new TransferTasksManager(context, new ProfileConfiguration(), connector, statistics, Tokens, new SessionCountDeterminer(1, 1), _logger);
                _factory = new TransferTasksFactory(new Fake<ISimplifiedUserQueriesFacade>().Object, new RsyncConnectionChecker(connector),
                    database, new Fake<ISynchronizationDatabaseHandlesManager>().Object, actions, statistics, context, null, Manager);
                // The factory is initialized before any task is created through it.
                _factory.Initialize(new Fake<ISynchronizationManager>().Object);
                // The source connection comes from SourceAccessManager for the temp directory, as
                // the program would create it.
                _source = new SourceAccessManager(context, null, new ProfileConfiguration(), new FileSystemInfoCache(), null, _logger)
                    .CreateConnection(IBardLocalPath.Wrap(Path.GetTempPath(), _logger));
                // Every task joins this single group, so its Outcome reflects all of them.
                Group = statistics.CreateTransferGroup(_source, TransferGroupType.Undefined);
                // Sessions must be running before queued tasks are picked up.
                Manager.StartTransferSessions();
            }

            public ITransferTask Upload(string file, byte[] content, ITransferToken token)
            {
                // The content is written before GetInfo, so the task sees the file's real size and
                // attributes.
                File.WriteAllBytes(file, content);
                var path = IBardLocalPath.Wrap(file, _logger);
                return _factory.CreateUploadTask(path, _source.GetInfo(path), path.GetFileName(), TransferAction.New, AddItemEffect.Copy,
                    new ConstOverwriteDecisionProvider(false, true), new RemoteFileDescription(EncryptionType.NoEncryption, true, false), false,
                    token, 0, Group, DateTime.Now, TransferType.Backup);
            }

            /// <summary>
            /// Describes the remote side as a plain file of the given id and size; on a local
            /// conflict the provider is given Overwrite and KeepBoth.
            /// </summary>
            public ITransferTask Download(string file, long remoteId, long size) =>
                _factory.CreateUpdateTask(IBardLocalPath.Wrap(file, _logger), new RemoteElementInformation
                    {
                        RemoteId = remoteId, RemoteStatus = RemoteElementType.File, Size = size, Attributes = FileAttributes.Normal
                    }, new Fake<ISynchronizationRoot>().Object, Group,
                    new ConstDownloadOverwriteDecisionProvider(ApproachToLocalFileOnDownload.Overwrite, ApproachToLocalFileOnDownload.KeepBoth), TransferAction.New, 0);
        }
    }
}
