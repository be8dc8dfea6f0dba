using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using BackupManagement;
using BackupManagement.SourceAccess;
using BackupManagement.SourceAccess.MountedDriveConnection;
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
                var logger = LogManager.CreateNullLogger();
                var content = new byte[70000];
                new Random(9).NextBytes(content);
                var source = Path.Combine(folder, "report.bin");
                File.WriteAllBytes(source, content);

                var database = Double<ISynchronizationDatabase>.With(new Dictionary<string, Func<object[], object>>
                {
                    ["GetElementData"] = _ => new IbardFile { Parent = new IbardDirectory { DatabaseId = 1 } }
                });
                var statistics = new TransferTaskManagerStatistics(context, connector, actions, database, null, logger, null);
                statistics.Start();
                var manager = new TransferTasksManager(context, new ProfileConfiguration(), connector, statistics,
                    new SimpleTokenRepository(), new SessionCountDeterminer(1, 1), logger);
                var factory = new TransferTasksFactory(Double<ISimplifiedUserQueriesFacade>.With(), new RsyncConnectionChecker(connector),
                    database, Double<ISynchronizationDatabaseHandlesManager>.With(), actions, statistics, context, null, manager);
                factory.Initialize(Double<ISynchronizationManager>.With());
                var sourceConnection = new MountedDriveConnection(null, new FileSystemInfoCache(), logger, null, null);
                var group = statistics.CreateTransferGroup(sourceConnection, TransferGroupType.Undefined);
                manager.StartTransferSessions();

                var localPath = IBardLocalPath.Wrap(source, logger);
                var upload = factory.CreateUploadTask(localPath, sourceConnection.GetInfo(localPath), "report.bin", TransferAction.New, AddItemEffect.Copy,
                    new ConstOverwriteDecisionProvider(false, true), new RemoteFileDescription(EncryptionType.NoEncryption, true, false), false,
                    manager.GetUploadToken(), 0, group, DateTime.Now, TransferType.Backup);
                RunThroughManager(manager, upload);
                var remoteId = ((BackupManagement.TransferTasks.BaseUploadTransferTask)upload).RemoteFileId.Value;
                Assert.Equal(content, server.StoredFile(remoteId));

                var restored = IBardLocalPath.Wrap(Path.Combine(folder, "restored.bin"), logger);
                var download = factory.CreateUpdateTask(restored, new RemoteElementInformation
                    {
                        RemoteId = remoteId, RemoteStatus = RemoteElementType.File, Size = content.Length, Attributes = FileAttributes.Normal
                    }, Double<ISynchronizationRoot>.With(), group,
                    new ConstDownloadOverwriteDecisionProvider(ApproachToLocalFileOnDownload.Overwrite, ApproachToLocalFileOnDownload.KeepBoth), TransferAction.New, 0);
                RunThroughManager(manager, download);
                Assert.Equal(content, File.ReadAllBytes(restored.FullPath));
            });
        }

        static void RunThroughManager(ITransferTasksManager manager, ITransferTask task)
        {
            using (var ended = new ManualResetEventSlim())
            {
                task.Completed += (sender, args) => ended.Set();
                Assert.True(manager.AddToQueue(task));
                Assert.True(ended.Wait(TimeSpan.FromSeconds(30)), "the task did not end");
            }
            Assert.Equal(TransferStatus.Completed, task.Status);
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
