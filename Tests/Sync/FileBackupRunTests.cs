using System;
using System.Collections.Generic;
using ApiControllers;
using BaseStructures;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths.LocalPaths;
using NLog;
using Synchronization.Providers;
using Synchronization.Services.Creators;
using TransferGroupsComponents;
using WebSocketCommunication.Dispatchers;
using Xunit;

namespace Tests.Sync
{
    public class FileBackupRunTests
    {
        internal static FileStateMonitor Monitor(ISynchronizationDatabase db, FileBackupMonitorProvider monitors)
        {
            var root = new Fake<ISynchronizationRoot>((m, a) => m == "get_RemoteId" ? 7L
                : m == "get_LocalPath" ? new MountedLocalPath("/data") : null).Object;
            return new FileStateMonitorInitializer(db, new Fake<IDbOptionsProvider>().Object,
                    new Fake<INonBlockindMessageDispatcher>().Object, new Fake<IKafkaSender>().Object,
                    new Fake<IScheduleService>().Object, monitors, LogManager.CreateNullLogger())
                .InitialiseMonitor(7, Guid.NewGuid().ToString(), null,
                    new List<SynchronizationRootWithUploadTasks> { new SynchronizationRootWithUploadTasks { SynchronizationRoot = root } },
                    Guid.NewGuid().ToString());
        }

        [Fact]
        public void ARootsBackupRun_GetsOneFilesTransferGroup_TheMonitorFindsByTheRoot()
        {
            var db = new Fake<ISynchronizationDatabase>().Object;
            var monitors = new FileBackupMonitorProvider(null);
            var monitor = Monitor(db, monitors);
            var statistics = new TransferTaskManagerStatistics(new TransferGroupTests.UserContext(), null, null, db, null,
                LogManager.CreateNullLogger(), new Fake<IDbOptionsProvider>().Object);
            statistics.Start();
            var initializer = new TransferGroupInitializer(new TransferGroupFactory(statistics), db, new TransferGroupTests.UserContext());

            var group = initializer.InitialiseTransferGroup(monitor, null, SyncNowMode.Normal, SynchronizationType.OneWay, out _, 7);
            var again = initializer.InitialiseTransferGroup(monitor, null, SyncNowMode.Normal, SynchronizationType.OneWay, out var handle, 7);

            Assert.IsType<FilesBackupTransferGroup>(group);
            Assert.Same(group, again);
            Assert.NotNull(handle);
            Assert.Same(monitor, monitors.GetMonitor(7));
            Assert.True(monitor.TryGetTransferGroupId(7, out var groupId));
            Assert.Equal(group.TransferGroupId, groupId);
            Assert.False(monitor.TryGetTransferGroupId(8, out _));
        }

        [Fact]
        public void ARunThatSentNoFile_FinishesWithItsGroupsWorstOutcome()
        {
            var monitor = Monitor(new Fake<ISynchronizationDatabase>().Object, new FileBackupMonitorProvider(null));
            ITransferGroup Group(TransferGroupOutcome outcome) => new Fake<ITransferGroup>((m, a) => m == "get_Outcome" ? (object)outcome : null).Object;

            Assert.Equal(Status.StatusOutcome.Success, monitor.SetStatusFinishedNoFilesTransferred(new ITransferGroup[0]).Outcome);
            Assert.Equal(Status.StatusOutcome.Warning, monitor.SetStatusFinishedNoFilesTransferred(
                new[] { Group(TransferGroupOutcome.Success), Group(TransferGroupOutcome.Warning) }).Outcome);
            var status = monitor.SetStatusFinishedNoFilesTransferred(new[] { Group(TransferGroupOutcome.Warning), Group(TransferGroupOutcome.Cancelled) });
            Assert.Equal(Status.StatusOutcome.Error, status.Outcome);
            Assert.Equal(Status.StatusType.Completed, status.Type);
        }
    }
}
