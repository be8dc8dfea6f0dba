using System;
using System.Collections.Generic;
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
        [Fact]
        public void ARootsBackupRun_GetsOneFilesTransferGroup_TheMonitorFindsByTheRoot()
        {
            var db = new Fake<ISynchronizationDatabase>().Object;
            var root = new Fake<ISynchronizationRoot>((m, a) => m == "get_RemoteId" ? 7L
                : m == "get_LocalPath" ? new MountedLocalPath("/data") : null).Object;
            var monitors = new FileBackupMonitorProvider(null);
            var options = new Fake<IDbOptionsProvider>().Object;
            var monitor = new FileStateMonitorInitializer(db, options,
                    new Fake<INonBlockindMessageDispatcher>().Object, new Fake<IKafkaSender>().Object,
                    new Fake<IScheduleService>().Object, monitors, LogManager.CreateNullLogger())
                .InitialiseMonitor(7, Guid.NewGuid().ToString(), null,
                    new List<SynchronizationRootWithUploadTasks> { new SynchronizationRootWithUploadTasks { SynchronizationRoot = root } },
                    Guid.NewGuid().ToString());
            var statistics = new TransferTaskManagerStatistics(new TransferGroupTests.UserContext(), null, null, db, null,
                LogManager.CreateNullLogger(), options);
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
    }
}
