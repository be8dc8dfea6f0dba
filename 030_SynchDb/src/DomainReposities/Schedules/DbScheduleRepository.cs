/*
 * Stores database and PostgreSQL backup schedules through an Entity Framework context that the
 * caller passes to each method. Each schedule is kept twice: the whole object as JSON in a
 * NewSchedule row, and each of its triggers as a separate NewTrigger row tagged with its backup
 * kind. The read methods that return schedules or identifiers match only rows whose Type is 1 or
 * 2, and they rebuild the schedule from its JSON alone, copying the row's numeric key into Id.
 * GetDefaultScheduleProperties, UpdateSchedule, UpdateScheduleApiId and DeleteSchedule apply no
 * such type filter, and each writing method calls SaveChanges itself.
 */
using CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.TaskScheduler;
using CoreStructure.TaskScheduler.Enums;
using CoreStructure.TaskScheduler.Exceptions;
using Microsoft.EntityFrameworkCore;
using Schedules.Converters.JsonConverters;
using Schedules.Schedules;
using Schedules.TimeSettings;
using SynchDb.Models.NewSchedules;
using System;
using System.Collections.Generic;
using System.Linq;
using TriggerType = SynchDb.Models.NewSchedules.TriggerType;
using NewScheduleType = CoreStructure.TaskScheduler.Enums.NewScheduleType;

namespace SynchDb.DomainReposities.Schedules
{
    public class DbScheduleRepository: ISchedulesRepository<DatabaseSchedule>
    {
        /// <summary>
        /// Both converters are built once per repository and passed to every schedule serialize and
        /// deserialize call, so schedule JSON written here must be read back with the same pair.
        /// </summary>
        private readonly JsonTriggerConverter<global::Schedules.AppTriggers.Trigger> _jsonTriggerConverter;
        private readonly JsonTimeSettingsConverter<BaseTimeOption> _jsonTimeSettingsConverter;
        public DbScheduleRepository()
        {
            _jsonTriggerConverter = new JsonTriggerConverter<global::Schedules.AppTriggers.Trigger>();
            _jsonTimeSettingsConverter = new JsonTimeSettingsConverter<BaseTimeOption>();
        }
        /// <summary>
        /// Inserts the schedule row, saves, then inserts one trigger row per trigger across the
        /// four trigger lists and saves again, returning the new row key.
        /// </summary>
        public long AddSchedule(DatabaseSchedule schedule, Guid id, ScheduleType scheduleType, NewScheduleType newScheduleType, SynchEntitiesDbContext context)
        {
           var model = new NewSchedule()
            {
                Name = schedule.Name,
                JsonSchedule =
                Newtonsoft.Json.JsonConvert.SerializeObject(schedule,
                _jsonTimeSettingsConverter,
                _jsonTriggerConverter),
                ApiID = id,
                Default = ((char)scheduleType).ToString(),
                IsAdvancedSchedule = schedule.IsAdvancedSchedule
            };
            // Any type other than Normal marks the name as predefined; a Normal schedule leaves
            // HasPredefinedName at the model's own default.
            if(scheduleType != ScheduleType.Normal)
            {
                model.HasPredefinedName = true;
            }
            model.SetType(newScheduleType);
            context.NewSchedules.Add(model);
            // This first save happens before the trigger rows are built because they read
            // model.NewScheduleId, which the database assigns on insert.
            context.SaveChanges();
            context.NewTriggers.AddRange(schedule.FullBackupTriggers.Select(item => CreateTriggerModel(model.NewScheduleId, item, TriggerType.Full)));
            context.NewTriggers.AddRange(schedule.AlternatingBackupTriggers.Select(item => CreateTriggerModel(model.NewScheduleId, item, TriggerType.Alternating)));
            // Differential triggers are stored with TriggerType.Incremental; a reader of
            // NewTrigger rows must use this mapping, not the list name.
            context.NewTriggers.AddRange(schedule.DifferentialBackupTriggers.Select(item => CreateTriggerModel(model.NewScheduleId, item, TriggerType.Incremental)));
            context.NewTriggers.AddRange(schedule.TransactionalBackupTriggers.Select(item => CreateTriggerModel(model.NewScheduleId, item, TriggerType.TransactionLog)));
            context.SaveChanges();
            return model.NewScheduleId;
        }

        public DatabaseSchedule GetSchedule(long scheduleId, SynchEntitiesDbContext context)
        {
            // Triggers are loaded but not used; the returned schedule, triggers included, comes
            // only from JsonSchedule. The result is null when no row matches, when its Type is
            // neither 1 nor 2, or when the JSON deserializes to null.
            var dbSchedule = context.NewSchedules.Where(x => (x.Type == 1) || (x.Type == 2)).Include(x => x.NewTriggers).FirstOrDefault(s => s.NewScheduleId == scheduleId); ;
            
            if (dbSchedule != null)
            {
                var schedule = Newtonsoft.Json.JsonConvert.DeserializeObject<DatabaseSchedule>(dbSchedule.JsonSchedule,
                    _jsonTimeSettingsConverter,
                    _jsonTriggerConverter);

                if (schedule != null)
                {
                    schedule.Id = dbSchedule.NewScheduleId;
                    return schedule;
                }
            }

            return null;
        }
        /// <summary>
        /// Same as GetSchedule, but matches on ApiID instead of the numeric key.
        /// </summary>
        public DatabaseSchedule GetScheduleByGuid(Guid scheduleId, SynchEntitiesDbContext context)
        {
            var dbSchedule = context.NewSchedules.Where(x => (x.Type == 1) || (x.Type == 2)).Include(x => x.NewTriggers).FirstOrDefault(s => s.ApiID == scheduleId); ;

            if (dbSchedule != null)
            {
                var schedule = Newtonsoft.Json.JsonConvert.DeserializeObject<DatabaseSchedule>(dbSchedule.JsonSchedule,
                    _jsonTimeSettingsConverter,
                    _jsonTriggerConverter);

                if (schedule != null)
                {
                    schedule.Id = dbSchedule.NewScheduleId;
                    return schedule;
                }
            }

            return null;
        }
        /// <summary>
        /// Rows whose JSON deserializes to null are skipped without error, so the list can be
        /// shorter than the matching row count.
        /// </summary>
        public List<DatabaseSchedule> GetSchedules(SynchEntitiesDbContext context)
        {
            var dbSchedules = context.NewSchedules.Where(x => (x.Type == 1) || (x.Type == 2)).
                Include(x => x.NewTriggers);

            var schedules = new List<DatabaseSchedule>();
            foreach (var item in dbSchedules)
            {
                var schedule = Newtonsoft.Json.JsonConvert.DeserializeObject<DatabaseSchedule>(item.JsonSchedule,
                    _jsonTimeSettingsConverter,
                    _jsonTriggerConverter);

                if(schedule != null)
                {
                    schedule.Id = item.NewScheduleId;
                    schedules.Add(schedule);
                }
            }

            return schedules;
        }

        /// <summary>
        /// Throws the same not-found exception both when no row matches and when the row's ApiID is
        /// Guid.Empty, so callers cannot tell those cases apart.
        /// </summary>
        public Guid GetScheduleGuid(long scheduleId, SynchEntitiesDbContext context)
        {
            var schedule =
                 context.NewSchedules.Where(x => (x.Type == 1) || (x.Type == 2)).FirstOrDefault(s => s.NewScheduleId == scheduleId);

            if (schedule == null) throw new DbOrFileScheduleNotFoundException(scheduleId);

            if (schedule.ApiID != Guid.Empty)
            {
                return schedule.ApiID;
            }

            throw new DbOrFileScheduleNotFoundException(scheduleId);
        }

        /// <summary>
        /// FirstOrDefault on a projected long gives 0 when nothing matches; for example, an unknown
        /// Guid yields 0 and then null, so a real key of 0 would also read as not found.
        /// </summary>
        public long? GetScheduleIdByApiId(Guid scheduleId, SynchEntitiesDbContext context)
        {
            var id = 
                 context.NewSchedules.Where(x => ((x.Type == 1) || (x.Type == 2)) && x.ApiID == scheduleId)
                    .Select(x => x.NewScheduleId).FirstOrDefault();

            if (id != 0)
            {
                return id;
            }

            return null;
        }

        /// <summary>
        /// Looks the row up by key with no type filter; PredefinedScheduleTag receives the stored
        /// Default string unchanged.
        /// </summary>
        public DefaultSchedulesProperties GetDefaultScheduleProperties(long id, SynchEntitiesDbContext context)
        {
            var scheduleModel = context.NewSchedules.FirstOrDefault(x => x.NewScheduleId == id);
            if(scheduleModel == null)
            {
                throw new DbOrFileScheduleNotFoundException(id);
            }
            var schedule = new DefaultSchedulesProperties()
            {
                HasPredefinedName = scheduleModel.HasPredefinedName,
                PredefinedScheduleTag = scheduleModel.Default
            };
            return schedule;
        }

        /// <summary>
        /// Finds the row by ApiID with no type filter and throws a plain Exception if none exists.
        /// The JSON and all trigger rows are replaced, not merged.
        /// </summary>
        public long UpdateSchedule(DatabaseSchedule schedule, bool newDefaultName, Guid id,
             SynchEntitiesDbContext context, string defaultTag = null, bool predefinedName = false)
        {
            var dbSchedule = context.NewSchedules.FirstOrDefault(s => s.ApiID == id);
            if (dbSchedule == null)
                throw new Exception(string.Format("Schedule with id = '{0}' doesnt exist", id));
            dbSchedule.Name = schedule.Name;
            dbSchedule.IsAdvancedSchedule = schedule.IsAdvancedSchedule;
            dbSchedule.JsonSchedule = Newtonsoft.Json.JsonConvert.SerializeObject(schedule,
                _jsonTimeSettingsConverter,
                _jsonTriggerConverter);
            // The stored type is derived from the schedule itself, not from the caller. Only
            // a PostgreSQL schedule stays PostgreSQL; every other type becomes a database schedule.
            if (schedule.Type == global::Schedules.Enums.ScheduleType.PostgresSchedule)
            {
                dbSchedule.SetType(NewScheduleType.PostgresSchedule);

            }
            else
            {
                dbSchedule.SetType(NewScheduleType.DbSchedule);
            }
            // The order of these three lines sets precedence: predefinedName is applied last, so
            // newDefaultName and predefinedName both true leaves HasPredefinedName true. A null
            // defaultTag keeps the existing Default.
            if (newDefaultName) dbSchedule.HasPredefinedName = false;
            if (defaultTag != null) dbSchedule.Default = defaultTag;
            if (predefinedName) dbSchedule.HasPredefinedName = true;
            // All existing trigger rows for the schedule are removed and the new ones added, both
            // committed by the single SaveChanges below; a schedule with empty trigger lists ends
            // with no trigger rows.
            var oldTriggers = 
                context.NewTriggers.Where(x => x.NewScheduleId.Equals(dbSchedule.NewScheduleId)).ToList();
            context.NewTriggers.RemoveRange(oldTriggers);
            context.NewTriggers.AddRange(schedule.FullBackupTriggers.Select(item => CreateTriggerModel(dbSchedule.NewScheduleId, item, TriggerType.Full)));
            context.NewTriggers.AddRange(schedule.AlternatingBackupTriggers.Select(item => CreateTriggerModel(dbSchedule.NewScheduleId, item, TriggerType.Alternating)));
            context.NewTriggers.AddRange(schedule.DifferentialBackupTriggers.Select(item => CreateTriggerModel(dbSchedule.NewScheduleId, item, TriggerType.Incremental)));
            context.NewTriggers.AddRange(schedule.TransactionalBackupTriggers.Select(item => CreateTriggerModel(dbSchedule.NewScheduleId, item, TriggerType.TransactionLog)));
            context.SaveChanges();
            return dbSchedule.NewScheduleId;
        }
        /// <summary>
        /// Throws FileOrDbScheduleNotFoundException when the key is unknown, a different exception
        /// type from the other lookups here.
        /// </summary>
        public void UpdateScheduleApiId(long id, Guid apiId, SynchEntitiesDbContext context)
        {
            var schedule = context.NewSchedules.FirstOrDefault(x => x.NewScheduleId == id);
            if (schedule != null)
            {
                schedule.ApiID = apiId;
                context.SaveChanges();
            }
            else
            {
                throw new FileOrDbScheduleNotFoundException(id);
            }
        }
        public void DeleteSchedule(long scheduleId, SynchEntitiesDbContext context)
        {
            // The triggers are loaded into the context with the schedule before it is removed; the
            // lookup has no type filter, and a missing key raises DBScheduleNotFoundException.
            var schedule = context.NewSchedules.Include(x => x.NewTriggers).FirstOrDefault(s => s.NewScheduleId == scheduleId);
            if (schedule == null) throw new DBScheduleNotFoundException(scheduleId);
            context.Remove(schedule);
            context.SaveChanges();
        }

        /// <summary>
        /// Unlike the schedule JSON, the trigger JSON is serialized without the custom converters.
        /// </summary>
        private NewTrigger CreateTriggerModel(long scheduleId, global::Schedules.AppTriggers.Trigger trigger, TriggerType type)
        {
            return new NewTrigger()
            {
                JsonTrigger = Newtonsoft.Json.JsonConvert.SerializeObject(trigger),
                NewScheduleId = scheduleId,
                Type = type
            };
        }
    }
}
