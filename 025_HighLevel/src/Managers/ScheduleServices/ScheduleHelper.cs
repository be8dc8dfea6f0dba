/*
 * Connects schedule definitions to their stores. Persist converts a Schedule into either a
 * database or a file schedule record. The two SetSchedule methods attach a schedule to a backup
 * task or a synchronization root, both locally and in the remote schedule store, which is
 * addressed by the schedule's ApiId. RecreateScheduleIfDeleted wraps a call so that a missing
 * schedule is recreated and the work is retried once through a fallback.
 */
using System;
using System.Threading.Tasks;
using BaseStructures;
using CoreStructure.Communication;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement;
using CoreStructure.HighLevelLogic;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.TaskScheduler;
using CoreStructure.TaskScheduler.Enums;
using CoreStructure.TaskScheduler.MigrationToNewSchedules;
using RsyncCommunication.Exceptions;
using Schedules.Schedules;
using CoreStructure;
using Schedule = CoreStructure.TaskScheduler.Schedule;
using ScheduleNotFoundException = CoreStructure.Communication.ScheduleNotFoundException;
using SynchDb.DomainReposities.BackupConfiguration.DatabaseBackupServices;
using SynchDb.DomainReposities.DatabaseBackup;
using Unity;

namespace HighLevel.Managers.ScheduleServices
{
    public class ScheduleHelper : IScheduleHelper
    {
        private readonly IDatabaseBackupService _databaseBackupService;
        private readonly IRemoteSchedulesStore _remoteSchedulesPersistance;
        private readonly ISynchronizationDatabase _synchronizationDatabase;
        private IScheduleService _scheduleService;
        private readonly IDatabaseBackupRepository _dbBackupRepository;
        private readonly ScheduleConverter _scheduleConverter;
        private readonly IDbOptionsProvider _dbOptionsProvider;

        public ScheduleHelper(IDatabaseBackupService databaseBackupService,
            IRemoteSchedulesStore remoteSchedulesPersistance, ISynchronizationDatabase synchronizationDatabase,
            ScheduleConverter scheduleConverter, IScheduleService scheduleService,
            IDatabaseBackupRepository dbBackupRepository,
            [Dependency("OneContextNoTransaction")]IDbOptionsProvider dbOptionsProvider)
        {
            _databaseBackupService = databaseBackupService;
            _remoteSchedulesPersistance = remoteSchedulesPersistance;
            _synchronizationDatabase = synchronizationDatabase;
            _scheduleConverter = scheduleConverter;
            _scheduleService = scheduleService;
            _dbBackupRepository = dbBackupRepository;
            _dbOptionsProvider = dbOptionsProvider;
        }

        /// <summary>
        /// Only the database default schedules are stored as database schedules; every other type
        /// is stored as a file schedule.
        /// </summary>
        public void Persist(Schedule schedule)
        {
            if (schedule.Type == ScheduleType.DbOftenBackupDefault || schedule.Type == ScheduleType.DbOptimalBackupDefault || schedule.Type == ScheduleType.DbWeeklyBackupDefault)
            {
                var databaseSchedule = _scheduleConverter.ConvertToDatabaseSchedule(schedule);
                // The original schedule.Type is passed along with the converted record, so the
                // service still knows which of the three defaults this is.
                _scheduleService.AddDbSchedule(databaseSchedule, NewScheduleType.DbSchedule, schedule.Type);
            }
            else
            {
                var fileSchedule = _scheduleConverter.ConvertToFileSchedule(schedule);
                _scheduleService.AddFileSchedule(fileSchedule, schedule.Type);
            }
        }

        /// <summary>
        /// BackupInfoIdOnServer selects the task that is loaded and sent to the remote store, while
        /// backupTasksId is the local record whose schedule is updated. A scheduleId of 0 means use
        /// the ScheduleId of the server task returned for databaseBackupTask.Server.
        /// </summary>
        public async Task SetScheduleForBackupTask(long BackupInfoIdOnServer, long backupTasksId,
            long scheduleId)
        {
            var databaseBackupTask = await _databaseBackupService.GetDatabaseBackupTask(BackupInfoIdOnServer);
            if (databaseBackupTask == null) throw new DatabaseBackupInfoNotFoundException();

            if (scheduleId == 0)
            {
                var scheduleTask = await _databaseBackupService.GetServerTask(databaseBackupTask.Server);
                scheduleId = scheduleTask.ScheduleId;
            }

            // The schedule is resolved before anything is written, so an exception here leaves
            // both stores untouched.
            var scheduleGuid = _scheduleService.GetDbSchedule(scheduleId).ApiId;

            databaseBackupTask.ScheduleId = scheduleId;

            // The remote store is updated before the local repository, so if the remote call
            // throws, the local task keeps its previous schedule.
            _remoteSchedulesPersistance.SetScheduleForTask(databaseBackupTask, scheduleGuid);
            _dbBackupRepository.SetDatabaseTaskSchedule(backupTasksId, scheduleId,null);
        }

        /// <summary>
        /// The file schedule model is read first to obtain its ApiId. The local synchronization
        /// database is then written before the remote store, so a remote failure happens after the
        /// local change is already made.
        /// </summary>
        public void SetScheduleForTask(ISynchronizationRoot root, long scheduleId)
        {
            var scheduleModel = _scheduleService.GetFileScheduleModel(scheduleId);

            _synchronizationDatabase.SetSchedule(root, scheduleId, _dbOptionsProvider.CreateOptions());
            _remoteSchedulesPersistance.SetScheduleForTask(root, scheduleModel.ApiId);
        }

        /// <summary>
        /// Only the ScheduleNotFoundException aliased from CoreStructure.Communication triggers
        /// recovery, and any other exception propagates. On that exception the schedule is
        /// recreated from its Guid and type, and fallbackMethod receives the resulting ApiId, which
        /// may be null. An exception from the fallback is not caught, so there is at most one
        /// retry.
        /// </summary>
        public async Task<T> RecreateScheduleIfDeleted<T>(Func<Task<T>> primaryMethod, Guid scheduleId,
            Schedules.Enums.ScheduleType scheduleType, Func<Guid?, Task<T>> fallbackMethod)
        {
            try
            {
                return await primaryMethod();
            }
            catch (ScheduleNotFoundException)
            {
                var newScheduleApiId = await _scheduleService.RecreateScheduleIfDeleted(scheduleId, scheduleType);
                return await fallbackMethod(newScheduleApiId);
            }
        }
    }
}
