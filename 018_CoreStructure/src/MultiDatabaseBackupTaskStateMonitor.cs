/*
 * Reports the state of one multi-database backup run through the shared monitor base with message
 * version 1, and takes the run's start time from the task's matching occurrence in the local
 * database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MSSqlServerBackup.Services;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiTaskTransferInformation.Model;
using NLog;
using SynchDb.DomainReposities.DatabaseBackup;
using WebSocketCommunication.Dispatchers;

namespace CoreStructure
{
    /// <summary>
    /// The state monitor of one multi-database backup run, the database counterpart of
    /// FileStateMonitor: its start time is the start time of the run's occurrence in the local database.
    /// </summary>
    public class MultiDatabaseBackupTaskStateMonitor : MultiTaskStateMonitorBase
    {
        private const int MessageVersion = 1;
        private readonly IDbOptionsProvider _dbOptionsProvider;
        private readonly IMultiDbTaskReadonlyRepository _readonlyRepository;

        public MultiDatabaseBackupTaskStateMonitor(ITaskInformation taskInformation,
            IList<ExtendedBackupUpdatableProcessedInfo> initialState,
            INonBlockindMessageDispatcher dispatcher,
            IKafkaSender kafkaSender,
            IScheduleService scheduleService,
            IMultiDbTaskGuidMapper mapper,
            IDbOptionsProvider dbOptionsProvider,
            long scheduleId,
            ILogger logger,
            IMultiDbTaskReadonlyRepository readonlyRepository)
            : base(taskInformation, initialState, dispatcher, kafkaSender, scheduleService, scheduleId, logger, MessageVersion)
        {
            _dbOptionsProvider = dbOptionsProvider;
            _readonlyRepository = readonlyRepository;
        }

        protected override DateTime? GetBackupStartTime()
        {
            // Blocks on the async repository call; GetAwaiter().GetResult() rethrows the original
            // exception rather than an AggregateException. Guid.Parse throws FormatException when
            // BackupTaskApiId is not a GUID.
            var task = _readonlyRepository.GetTaskWithAllRelatedData(_dbOptionsProvider.CreateOptions(), Guid.Parse(BackupIdentity.BackupTaskApiId))
                .GetAwaiter().GetResult();
            var occurrenceApiId = Guid.Parse(BackupIdentity.BackupTaskOccurrenceApiId);
            // Gives null when the task, its occurrences or an occurrence with a matching ApiId is
            // missing. For example, a task whose occurrences all belong to other runs gives null,
            // not the latest start.
            return task?.Occurrences?.FirstOrDefault(occurrence => occurrence.ApiId == occurrenceApiId)?.StartTime;
        }
    }
}
