/*
 * Stores file schedules as rows of the shared NewSchedules table, each holding the whole schedule
 * serialized to JSON, plus one NewTriggers row per trigger with that trigger's own JSON. Most
 * lookups filter on the file-schedule type. The ones that return schedules deserialize
 * JsonSchedule and copy the row key into the result's Id, so callers can address a schedule either
 * by that numeric key or by its ApiID Guid. Every write goes through the DbContext the caller
 * passes in and is committed with SaveChanges inside the method.
 */
using CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions;
using Schedules.AppTriggers;
using Schedules.Converters.JsonConverters;
using Schedules.Schedules;
using Schedules.TimeSettings;
using System;
using System.Collections.Generic;
using System.Linq;
using CoreStructure.HighLevelLogic.Schedules;
using SynchDb.Models.NewSchedules;
using CoreStructure.TaskScheduler;
using CoreStructure.TaskScheduler.Exceptions;
using CoreStructure.TaskScheduler.Enums;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using NewScheduleType = CoreStructure.TaskScheduler.Enums.NewScheduleType;
using Trigger = Schedules.AppTriggers.Trigger;

namespace SynchDb.DomainReposities.Schedules
{
    public class FileScheduleRepository : ISchedulesRepository<FileSchedule>
    {
        /// <summary>
        /// Both converters are passed to every serialization and deserialization of JsonSchedule,
        /// so a schedule is read back with the same converters that wrote it.
        /// </summary>
        private readonly JsonTriggerConverter<Trigger> _jsonTriggerConverter;
        private readonly JsonTimeSettingsConverter<BaseTimeOption> _jsonTimeSettingsConverter;
        public FileScheduleRepository()
        {
            _jsonTriggerConverter = new JsonTriggerConverter<Trigger>();
            _jsonTimeSettingsConverter = new JsonTimeSettingsConverter<BaseTimeOption>();
        }
        public long AddSchedule(FileSchedule schedule, Guid id, ScheduleType scheduleType, NewScheduleType newScheduleType, SynchEntitiesDbContext context)
        {
            // Default stores the single character whose code equals the ScheduleType's numeric
            // value, which GetDefaultScheduleProperties later returns as PredefinedScheduleTag.
            NewSchedule newSchedule = new NewSchedule
            {
                Name = schedule.Name,
                JsonSchedule = JsonConvert.SerializeObject(schedule, _jsonTimeSettingsConverter, _jsonTriggerConverter),
                ApiID = id,
                Default = ((char)scheduleType).ToString(),
                IsAdvancedSchedule = schedule.IsAdvancedSchedule
            };
            // Any non-Normal schedule type marks the name as predefined, while Normal leaves
            // HasPredefinedName at its default.
            if (scheduleType != ScheduleType.Normal)
            {
                newSchedule.HasPredefinedName = true;
            }
            newSchedule.SetType(NewScheduleType.FileSchedule);
            context.NewSchedules.Add(newSchedule);
            // Saving here lets the database assign NewScheduleId, which each trigger row below
            // needs as its foreign key.
            context.SaveChanges();

            // Triggers are serialized without the custom converters, unlike the schedule JSON.
            var triggers = schedule.Triggers.Select(item => new NewTrigger
            {
                JsonTrigger = JsonConvert.SerializeObject(item),
                NewScheduleId = newSchedule.NewScheduleId
            }).ToList();

            foreach (var trigger in triggers)
            {
                context.NewTriggers.Add(trigger);
            }
            context.SaveChanges();

            // Returns the database key, not the Guid passed in.
            return  newSchedule.NewScheduleId;
        }


        public FileSchedule GetScheduleByGuid(Guid scheduleId, SynchEntitiesDbContext dbContext)
        {
            // Returns null when no file-type row has this ApiID or when its JSON deserializes to
            // null; otherwise the row key overwrites the deserialized Id.
            var fileSchedule = dbContext.NewSchedules.Where(x => x.Type == (int)NewScheduleType.FileSchedule).Include(x => x.NewTriggers)
                .FirstOrDefault(s => s.ApiID== scheduleId);

            if (fileSchedule != null)
            {
                var T = JsonConvert.DeserializeObject<FileSchedule>(fileSchedule.JsonSchedule, _jsonTimeSettingsConverter, _jsonTriggerConverter);

                if (T != null)
                {
                    T.Id = fileSchedule.NewScheduleId;
                    return T;
                }
            }

            return null;
        }

        public FileSchedule GetSchedule(long scheduleId, SynchEntitiesDbContext dbContext)
        {
            // Works the same way as GetScheduleByGuid but matches on NewScheduleId.
            var fileSchedule = dbContext.NewSchedules.Where(x => x.Type == (int)NewScheduleType.FileSchedule).Include(x => x.NewTriggers)
                .FirstOrDefault(s => s.NewScheduleId == scheduleId);

            if (fileSchedule != null)
            {
                var T = JsonConvert.DeserializeObject<FileSchedule>(fileSchedule.JsonSchedule, _jsonTimeSettingsConverter, _jsonTriggerConverter);

                if (T != null)
                {
                    T.Id = fileSchedule.NewScheduleId;
                    return T;
                }
            }

            return null;
        }
        public Guid GetScheduleGuid(long scheduleId, SynchEntitiesDbContext dbContext)
        {
            // A missing row and a row whose ApiID is Guid.Empty both throw, and the exception
            // receives Guid.Empty in either case.
            Guid result = dbContext.NewSchedules.Where(x => x.Type == (int)NewScheduleType.FileSchedule)
                .FirstOrDefault(s => s.NewScheduleId == scheduleId)?.ApiID ?? Guid.Empty;

            if (result == Guid.Empty)
                throw new DbOrFileScheduleNotFoundException(result);
            return result;

        }

        public List<FileSchedule> GetSchedules(SynchEntitiesDbContext dbContext)
        {
            var fileSchedules = dbContext.NewSchedules.Where(x => x.Type == (int) NewScheduleType.FileSchedule).Include(x => x.NewTriggers);
            List<FileSchedule> result = new List<FileSchedule>();

            foreach (var currFileSchedule in fileSchedules)
            {
                // Rows whose JSON deserializes to null are skipped, so the list can be shorter
                // than the number of file-type rows.
                var T = JsonConvert.DeserializeObject<FileSchedule>(currFileSchedule.JsonSchedule, _jsonTimeSettingsConverter, _jsonTriggerConverter);
                if (T != null)
                {
                    T.Id = currFileSchedule.NewScheduleId;
                    result.Add(T);
                }
            }

            return result;
        }

        public long? GetScheduleIdByApiId(Guid scheduleId, SynchEntitiesDbContext context)
        {
            // FirstOrDefault yields 0 when no row matches, and 0 is mapped to null, so a stored
            // key of 0 would also be reported as null.
            long? id = context.NewSchedules.Where(x => x.Type == (int) NewScheduleType.FileSchedule && x.ApiID == scheduleId).Select(x=>x.NewScheduleId).FirstOrDefault();
            return id == 0 ? null : id;
        }

        public DefaultSchedulesProperties GetDefaultScheduleProperties(long id, SynchEntitiesDbContext context)
        {
            // There is no type filter here, so the id of any schedule row is accepted.
            var schedule = context.NewSchedules.FirstOrDefault(x => x.NewScheduleId == id);
            if (schedule == null)
            {
                throw new DbOrFileScheduleNotFoundException(id);
            }

            var result = new DefaultSchedulesProperties
            {
                HasPredefinedName = schedule.HasPredefinedName,
                PredefinedScheduleTag = schedule.Default
            };
            return result;
        }

        public long UpdateSchedule(FileSchedule schedule, bool newDefaultName, Guid id, SynchEntitiesDbContext dbContext,
            string defaultTag = null, bool predefinedName = false)
        {
            // Looks up by ApiID across all schedule types, then rewrites the row as a file
            // schedule.
            var fileSchedule = dbContext.NewSchedules
                .FirstOrDefault((s) => s.ApiID== id);

            if (fileSchedule == null)
                throw new Exception($"Schedule with id = '{id}' doesnt exist");

            fileSchedule.Name = schedule.Name;
            fileSchedule.IsAdvancedSchedule = schedule.IsAdvancedSchedule;

            fileSchedule.JsonSchedule = JsonConvert.SerializeObject(schedule, _jsonTimeSettingsConverter, _jsonTriggerConverter);
            fileSchedule.SetType(NewScheduleType.FileSchedule);

            // predefinedName is applied after newDefaultName, so when both are true the name stays
            // predefined; when neither is true, the flag keeps its stored value.
            if (newDefaultName)
                fileSchedule.HasPredefinedName = false;

            if (predefinedName)
                fileSchedule.HasPredefinedName = true;

            // A null defaultTag keeps the stored Default.
            if (defaultTag != null)
                fileSchedule.Default = defaultTag;

            // Triggers are replaced wholesale: the existing rows are removed and new ones are
            // built from schedule.Triggers, and all of it is committed by the single SaveChanges
            // below.
            var triggersToRemove = dbContext.NewTriggers.Where(x => x.NewScheduleId.Equals(fileSchedule.NewScheduleId)).ToList();
            dbContext.NewTriggers.RemoveRange(triggersToRemove);

            // Linking through the NewSchedule navigation instead of the id lets EF set the foreign
            // key on save.
            var updatedTriggers = schedule.Triggers.Select(item => new NewTrigger
            {
                NewSchedule = fileSchedule,
                JsonTrigger = JsonConvert.SerializeObject(item)
            }).ToList();

            foreach (var trigger in updatedTriggers)
            {
                dbContext.NewTriggers.Add(trigger);
            }

            dbContext.SaveChanges();

            return fileSchedule.NewScheduleId;
        }

        public void DeleteSchedule(long scheduleId, SynchEntitiesDbContext dbContext)
        {
            // Matches on NewScheduleId whatever the schedule type.
            var fileSchedule = dbContext.NewSchedules.FirstOrDefault((s) => s.NewScheduleId == scheduleId);
            if (fileSchedule == null)
                throw new FileScheduleNotFoundException(scheduleId);
            dbContext.Remove(fileSchedule);
            dbContext.SaveChanges();
        }

        /// <summary>
        /// Sets the cloud id of a stored schedule, as the database schedule repository does for its
        /// own (both kinds share the NewSchedule table).
        /// </summary>
        public void UpdateScheduleApiId(long id, Guid apiId, SynchEntitiesDbContext context)
        {
            var schedule = context.NewSchedules.FirstOrDefault(x => x.NewScheduleId == id);
            if (schedule == null)
                throw new FileScheduleNotFoundException(id);
            schedule.ApiID = apiId;
            context.SaveChanges();
        }
    }
}
