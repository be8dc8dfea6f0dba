/*
 * Single entry point over schedule storage. It splits most operations into database-schedule and
 * file-schedule variants and takes IDbAccessOptions instead of the live context used by the
 * generic schedule repository. Every member of the non-generic schedule repository also appears
 * here with the same signature, including the default-id, trigger and naming queries. A schedule
 * is addressed by a local long id and by a Guid API id. The aliases at the top fix which Schedule,
 * TriggerType and NewScheduleType are meant.
 */
using System;
using System.Collections.Generic;
using Schedules.Schedules;
using CoreStructure;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.TaskScheduler;
using CoreStructure.TaskScheduler.Enums;
using SynchDb.Models.NewSchedules;
using Schedule = CoreStructure.TaskScheduler.Schedule;
using TriggerType = SynchDb.Models.NewSchedules.TriggerType;
using NewScheduleType = CoreStructure.TaskScheduler.Enums.NewScheduleType;

namespace SynchDb.DomainReposities.Schedules
{
    public interface ISchedulesRepositoryFacade
    {
        /// <summary>
        /// Only the database variant takes a NewScheduleType; the file variant below takes only the
        /// ScheduleType.
        /// </summary>
        long AddDbSchedule(DatabaseSchedule schedule, Guid id, ScheduleType scheduleType,
            NewScheduleType newScheduleType, IDbAccessOptions context = null);

        long AddFileSchedule(FileSchedule schedule, Guid id, ScheduleType scheduleType,
            IDbAccessOptions context = null);

        DatabaseSchedule GetDbScheduleByGuid(Guid scheduleId, IDbAccessOptions dbOptions = null);

        FileSchedule GetFileScheduleByGuid(Guid scheduleId, IDbAccessOptions dbOptions = null);

        /// <summary>
        /// Returns a service-facing model built for a local schedule id, not the schedule object
        /// itself.
        /// </summary>
        DbScheduleServiceGetModel GetDbScheduleApiModel(long scheduleId, IDbAccessOptions context = null);

        FileScheduleServiceGetModel GetFileScheduleApiModel(long scheduleId, IDbAccessOptions context = null);

        List<FileScheduleServiceGetModel> GetFileSchedules(IDbAccessOptions context = null);

        List<DbScheduleServiceGetModel> GetDbSchedules(IDbAccessOptions context = null);
        /// <summary>
        /// Here the options argument is required, as it is in the schedule repository.
        /// </summary>
        List<Schedule> GetSchedules(bool onlyPreDefinedSchedules, IDbAccessOptions context);
        List<DbTaskForSchedule> GetDbTasksForSchedule(long scheduleId, IDbAccessOptions context = null);
        List<FileTaskForSchedule> GetFileTasksForSchedule(long scheduleId, IDbAccessOptions context = null);

        /// <summary>
        /// Returns a plain Guid for a local id. The reverse lookups below return a nullable long.
        /// </summary>
        Guid GetDbScheduleApiId(long scheduleId, IDbAccessOptions context = null);

        Guid GetFileScheduleApiId(long scheduleId, IDbAccessOptions dbOptions = null);

        long? GetFileScheduleIdByApiId(Guid scheduleId, IDbAccessOptions dbOptions = null);

        long? GetDbScheduleIdByApiId(Guid scheduleId, IDbAccessOptions dbOptions = null);

        DefaultSchedulesProperties GetDefaultFileScheduleProperties(long id, IDbAccessOptions dbOptions = null);

        DefaultSchedulesProperties GetDefaultDbScheduleProperties(long id, IDbAccessOptions dbOptions = null);

        string GetDbScheduleDefault(Guid id, IDbAccessOptions dbOptions = null);

        /// <summary>
        /// Returns an int count for the given local schedule id.
        /// </summary>
        int GetFileTasksCount(long scheduleId, IDbAccessOptions context = null);
        long GetScheduleIdByTriggerId(long triggerId, IDbAccessOptions context);
        string GetScheduleName(long scheduleId, IDbAccessOptions context);
        long[] GetTriggerIdsForSchedule(long scheduleId, IDbAccessOptions context = null);
        List<TriggerWrapper> GetAllTriggersByScheduleId(long scheduleId, IDbAccessOptions context);
        TriggerType GetTriggerTypeByLocalId(long localTriggerId, IDbAccessOptions dbOptions);
        long? GetDefaultScheduleDbOptimalId(IDbAccessOptions context);
        long? GetDefaultScheduleDbOftenId(IDbAccessOptions context);
        long? GetDefaultScheduleDbWeeklyId(IDbAccessOptions context);
        long? GetDefaultSchedulePostgresOptimalId(IDbAccessOptions context);
        long? GetDefaultSchedulePostgresOftenId(IDbAccessOptions context);
        long? GetDefaultSchedulePostgresWeeklyId(IDbAccessOptions context);
        long? GetDefaultScheduleFileOptimalId(IDbAccessOptions context);
        long? GetDefaultScheduleFileOftenId(IDbAccessOptions context);
        long? GetDefaultScheduleFileWeeklyId(IDbAccessOptions context);
        /// <summary>
        /// Only the file update accepts predefinedName. Both updates return a long, as the add
        /// methods do.
        /// </summary>
        long UpdateFileSchedule(FileSchedule schedule, bool newDefaultName, Guid id, IDbAccessOptions context = null, string defaultTag = null, bool predefinedName = false);
        long UpdateDbSchedule(DatabaseSchedule schedule, bool newDefaultName, Guid id, IDbAccessOptions context = null, string defaultTag = null);
        void UpdateScheduleApiId(long id, Guid apiId, IDbAccessOptions context);
        void SetScheduleNewRemoteId(long scheduleId, Guid newId, IDbAccessOptions dbOptions = null);

        /// <summary>
        /// File and database schedules each have their own delete, and the kind-neutral
        /// DeleteSchedule shared with the schedule repository is also available.
        /// </summary>
        void DeleteFileSchedule(long scheduleId, IDbAccessOptions context = null);
        void DeleteDbSchedule(long scheduleId, IDbAccessOptions context = null);
        void DeleteSchedule(long scheduleId, IDbAccessOptions dbOptions = null);
    }
}
