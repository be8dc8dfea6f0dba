using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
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
using Xunit;

namespace Tests.Transfer
{
    [Collection("stand-in certificate")]
    public class TransferTasksManagerTests
    {
        [Fact]
        public void ALocalFile_IsUploadedAndDownloadedByTasksThatTheManagerRuns()
        {
            Tests.Rsync.SessionTransferTests.Run((server, connector, actions, folder, context) =>
            {
                var engine = new Engine(connector, actions, context);
                var content = new byte[70000];
                new Random(9).NextBytes(content);
                var upload = engine.Upload(Path.Combine(folder, "report.bin"), content, engine.Manager.GetUploadToken());
                Assert.True(engine.Manager.AddToQueue(upload));
                Assert.Equal(TransferStatus.Completed, Ended(upload));
                var remoteId = ((BackupManagement.TransferTasks.BaseUploadTransferTask)upload).RemoteFileId.Value;
                Assert.Equal(content, server.StoredFile(remoteId));

                var restored = Path.Combine(folder, "restored.bin");
                var download = engine.Download(restored, remoteId, content.Length);
                Assert.True(engine.Manager.AddToQueue(download));
                Assert.Equal(TransferStatus.Completed, Ended(download));
                Assert.Equal(content, File.ReadAllBytes(restored));
            });
        }

        [Fact]
        public void MissingFiles_StopTheirTasksWithNothingLeft_AndAnUploadWithAnInvalidatedTokenIsRefused()
        {
            Tests.Rsync.SessionTransferTests.Run((server, connector, actions, folder, context) =>
            {
                var engine = new Engine(connector, actions, context);
                var gone = Path.Combine(folder, "gone.bin");
                var upload = engine.Upload(gone, new byte[10], engine.Manager.GetUploadToken());
                File.Delete(gone);
                Assert.True(engine.Manager.AddToQueue(upload));
                Assert.Equal(TransferStatus.Stopped, Ended(upload));
                Assert.Equal(TransferGroupOutcome.Error, engine.Group.Outcome);

                var restored = Path.Combine(folder, "restored.bin");
                var download = engine.Download(restored, 404, 10);
                Assert.True(engine.Manager.AddToQueue(download));
                Assert.Equal(TransferStatus.Stopped, Ended(download));
                Assert.Equal(new[] { Path.Combine(folder, "logs") }, Directory.GetFileSystemEntries(folder));

                var token = engine.Manager.GetUploadToken();
                engine.Tokens.InvalidateTokens();
                Assert.False(engine.Manager.AddToQueue(engine.Upload(Path.Combine(folder, "late.bin"), new byte[10], token)));
            });
        }

        /// <summary>
        /// Waits until the task has left its session's queue, and gives the status it ended with.
        /// </summary>
        static TransferStatus Ended(ITransferTask task)
        {
            var deadline = DateTime.Now.AddSeconds(30);
            while (task.QueueStatus != QueueStatus.Left && DateTime.Now < deadline)
                Thread.Sleep(50);
            Assert.Equal(QueueStatus.Left, task.QueueStatus);
            return task.Status;
        }

        /// <summary>
        /// The transfer tasks manager and factory, joined as the program's registrations join them,
        /// over the source connection that the source access manager gives a local folder; the synchronization database knows every file
        /// as not yet uploaded, under a folder of remote id 1.
        /// </summary>
        class Engine
        {
            readonly ILogger _logger = LogManager.CreateNullLogger();
            readonly TransferTasksFactory _factory;
            readonly ISourceConnection _source;
            public readonly SimpleTokenRepository Tokens = new SimpleTokenRepository();
            public readonly TransferTasksManager Manager;
            public readonly ITransferGroup Group;

            public Engine(IRSyncConnector connector, RemoteActionsFactory actions, ILoggedUserContext context)
            {
                var database = Double<ISynchronizationDatabase>.With(new Dictionary<string, Func<object[], object>>
                {
                    ["GetElementData"] = _ => new IbardFile { Parent = new IbardDirectory { DatabaseId = 1 } }
                });
                var statistics = new TransferTaskManagerStatistics(context, connector, actions, database, null, _logger, null);
                statistics.Start();
                Manager = new TransferTasksManager(context, new ProfileConfiguration(), connector, statistics, Tokens, new SessionCountDeterminer(1, 1), _logger);
                _factory = new TransferTasksFactory(Double<ISimplifiedUserQueriesFacade>.With(), new RsyncConnectionChecker(connector),
                    database, Double<ISynchronizationDatabaseHandlesManager>.With(), actions, statistics, context, null, Manager);
                _factory.Initialize(Double<ISynchronizationManager>.With());
                _source = new SourceAccessManager(context, null, new ProfileConfiguration(), new FileSystemInfoCache(), null, _logger)
                    .CreateConnection(IBardLocalPath.Wrap(Path.GetTempPath(), _logger));
                Group = statistics.CreateTransferGroup(_source, TransferGroupType.Undefined);
                Manager.StartTransferSessions();
            }

            public ITransferTask Upload(string file, byte[] content, ITransferToken token)
            {
                File.WriteAllBytes(file, content);
                var path = IBardLocalPath.Wrap(file, _logger);
                return _factory.CreateUploadTask(path, _source.GetInfo(path), path.GetFileName(), TransferAction.New, AddItemEffect.Copy,
                    new ConstOverwriteDecisionProvider(false, true), new RemoteFileDescription(EncryptionType.NoEncryption, true, false), false,
                    token, 0, Group, DateTime.Now, TransferType.Backup);
            }

            public ITransferTask Download(string file, long remoteId, long size) =>
                _factory.CreateUpdateTask(IBardLocalPath.Wrap(file, _logger), new RemoteElementInformation
                    {
                        RemoteId = remoteId, RemoteStatus = RemoteElementType.File, Size = size, Attributes = FileAttributes.Normal
                    }, Double<ISynchronizationRoot>.With(), Group,
                    new ConstDownloadOverwriteDecisionProvider(ApproachToLocalFileOnDownload.Overwrite, ApproachToLocalFileOnDownload.KeepBoth), TransferAction.New, 0);
        }

        /// <summary>
        /// Answers an interface's calls from the given answers by method name, and any other call with
        /// the default of its return type.
        /// </summary>
        class Double<T> : RealProxy
        {
            readonly Dictionary<string, Func<object[], object>> _answers;

            Double(Dictionary<string, Func<object[], object>> answers) : base(typeof(T)) => _answers = answers;

            public static T With(Dictionary<string, Func<object[], object>> answers = null) =>
                (T)new Double<T>(answers ?? new Dictionary<string, Func<object[], object>>()).GetTransparentProxy();

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                var returnType = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
                var result = _answers.TryGetValue(call.MethodName, out var answer) ? answer(call.Args)
                    : returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
