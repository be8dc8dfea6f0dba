/*
 * Builds the file state monitor for one backup run. Each synchronization root becomes a
 * processed-info item. The monitor receives the task and backup ids, the messaging, schedule and
 * database services, and the root node's remote id. It is then registered with the monitor
 * provider under that id.
 */
using BaseStructures;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevelLogic.Schedules;
using static CoreStructure.MultiBackupTask.State.Model.Item;
using CoreStructure.ServiceModels.FileBackup;
using Helpers.Logging;
using Synchronization.Interfaces.Creators;
using Synchronization.Models;
using System.Collections.Generic;
using System.Linq;
using WebSocketCommunication.Dispatchers;

namespace Synchronization.Services.Creators
{
    public class FileStateMonitorInitializer : IFileStateMonitorInitializer
    {
        private readonly ISynchronizationDatabase _synchronizationDatabase;
        private readonly IDbOptionsProvider _dbOptionsProvider;
        private readonly INonBlockindMessageDispatcher _messageDispatcher;
        private readonly IKafkaSender _kafkaSender;
        private readonly IScheduleService _scheduleService;
        private readonly IFileBackupMonitorProvider _fileBackupMonitorProvider;
        private readonly NLog.ILogger _logger;

        public FileStateMonitorInitializer(
            ISynchronizationDatabase synchronizationDatabase,
            IDbOptionsProvider dbOptionsProvider,
            INonBlockindMessageDispatcher messageDispatcher, IKafkaSender kafkaSender, IScheduleService scheduleService, IFileBackupMonitorProvider fileBackupMonitorProvider, NLog.ILogger logger)
        {
            _synchronizationDatabase = synchronizationDatabase;
            _dbOptionsProvider = dbOptionsProvider;
            _messageDispatcher = messageDispatcher;
            _kafkaSender = kafkaSender;
            _scheduleService = scheduleService;
            _fileBackupMonitorProvider = fileBackupMonitorProvider;
            _logger = logger;
        }

        /// <summary>
        /// Each root becomes a directory item whose index follows the list order starting at 0;
        /// a root with no remote id yet gets -1, as its transfer group does.
        /// </summary>
        public FileStateMonitor InitialiseMonitor(long rootNodeRemoteId, string backupTaskId, long? scheduleId, List<SynchronizationRootWithUploadTasks> synchronizationRootWithUploadTasks, string backupId)
        {
            var backupItems = new List<ExtendedBackupUpdatableProcessedInfo>();

            // A null root list is not rejected; the monitor is simply built with no items.
            if (synchronizationRootWithUploadTasks != null)
            {
                // The lambda captures index and increments it, so it only advances while AddRange
                // enumerates the Select; three roots get 0, 1 and 2.
                int index = 0;

                backupItems.AddRange(synchronizationRootWithUploadTasks.Select(
                    (synchronizationRootWithUploadTask) => new ExtendedBackupUpdatableProcessedInfo(synchronizationRootWithUploadTask.SynchronizationRoot.RemoteId ?? -1,
                    synchronizationRootWithUploadTask.SynchronizationRoot.LocalPath.ToString(),
                    index++, true, ItemType.File)));
            }
            _synchronizationDatabase.GetFilesBackup(rootNodeRemoteId, _dbOptionsProvider.CreateOptions());          
                
            // The task information takes backupTaskId first and backupId second; scheduleId may be
            // null and is passed through unchanged.
            var monitor = new FileStateMonitor(new Synchronization.Models.FileBackupTaskInformation(backupTaskId, backupId), backupItems, _messageDispatcher
                    , _kafkaSender, _scheduleService, scheduleId, _synchronizationDatabase,
                    rootNodeRemoteId, _logger);

            // The same instance is registered and returned, so the caller and anything that looks
            // the monitor up by rootNodeRemoteId share one object.
            _fileBackupMonitorProvider.RegisterMonitor(rootNodeRemoteId, monitor);
            return monitor;
        }

    }
}
