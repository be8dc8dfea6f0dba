/*
 * Stores file schedules through the Entity Framework context as NewSchedule rows tagged with the
 * FileSchedule type. Each row keeps the whole schedule as JSON, written with the custom
 * time-settings and trigger converters, alongside one NewTrigger row per entry in the schedule's
 * Triggers list. Reads filter on the FileSchedule type, deserialize with the same converters and
 * set Id from the row key. Adding saves the schedule first so its generated key can be copied into
 * the trigger rows. Updating deletes and re-adds every trigger row in a single save.
 */
using CoreStructure.TaskScheduler.Enums;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using NLog;
using Schedules.AppTriggers;
using Schedules.Converters.JsonConverters;
using Schedules.Schedules;
using Schedules.TimeSettings;
using SynchDb.Models.NewSchedules;
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;
using Microsoft.EntityFrameworkCore;

namespace SynchDb.NewSchedulesRepositories
{
	public class FileScheduleRepository : IScheduleRepository<FileSchedule>
	{
		public FileScheduleRepository(SynchEntitiesDbContext synchEntitiesDbContext, ILogger logger)
		{
			_synchEntitiesDbContext = synchEntitiesDbContext;
			_logger = logger;
			// One converter pair per repository, shared by all serialize and deserialize calls so
			// stored JSON reads back with the same shapes.
			_jsonTriggerConverter = new JsonTriggerConverter<Trigger>();
			_jsonTimeSettingsConverter = new JsonTimeSettingsConverter<BaseTimeOption>();
		}

		public long AddNewSchedule(FileSchedule schedule)
		{
			var dbSchedule = new NewSchedule()
			{
				Name = schedule.Name,
				JsonSchedule = JsonConvert.SerializeObject(schedule, _jsonTimeSettingsConverter, _jsonTriggerConverter)
			};
			// Setting the type is required for the row to appear in GetNewSchedule and
			// GetNewSchedules, which filter on it.
			dbSchedule.SetType(NewScheduleType.FileSchedule);
			_synchEntitiesDbContext.NewSchedules.Add(dbSchedule);
			// Saving here makes NewScheduleId available before the trigger rows below reference
			// it.
			_synchEntitiesDbContext.SaveChanges();
			// Unlike the database schedule repository, triggers come straight from Triggers
			// without merging. Each is serialized with default JSON settings, not the custom
			// converters.
			var triggers = schedule
				.Triggers
				.Select(item => new NewTrigger()
				{
					JsonTrigger = JsonConvert.SerializeObject(item),
					NewScheduleId = dbSchedule.NewScheduleId
				});

			foreach (var item in triggers)
			{
				_synchEntitiesDbContext.NewTriggers.Add(item);
			}
			_synchEntitiesDbContext.SaveChanges();
			return dbSchedule.NewScheduleId;
		}

		public FileSchedule GetNewSchedule(long scheduleId)
		{
			// Trigger rows are loaded but not used to build the result, which comes only from
			// JsonSchedule. A row of another type is treated as missing and yields null.
			var schedule = _synchEntitiesDbContext
				.NewSchedules
				.Where(x => x.Type == (short)NewScheduleType.FileSchedule)
				.Include(x => x.NewTriggers)
				.FirstOrDefault(s => s.NewScheduleId == scheduleId);

			if(schedule != null)
			{
				var sched = JsonConvert.DeserializeObject<FileSchedule>(schedule.JsonSchedule, _jsonTimeSettingsConverter, _jsonTriggerConverter);
				if (sched != null)
				{
					// The stored key replaces any Id in the JSON, which is needed because Add
					// serialized the schedule before the key was assigned.
					sched.Id = schedule.NewScheduleId;
					return sched;
				}
			}
			return null;
		}

		public List<FileSchedule> GetNewSchedules()
		{
			var schedules = _synchEntitiesDbContext
				.NewSchedules
				.Where(x => x.Type == (short)NewScheduleType.FileSchedule)
				.Include(x => x.NewTriggers);

			var result = new List<FileSchedule>();

			// The query runs during enumeration; a row whose JSON deserializes to null is left out
			// of the list silently.
			foreach(var item in schedules)
            {
				var sched = JsonConvert.DeserializeObject<FileSchedule>(item.JsonSchedule, _jsonTimeSettingsConverter, _jsonTriggerConverter);
				if (sched != null)
				{
					sched.Id = item.NewScheduleId;
					result.Add(sched);
				}
            }

			return result;
		}


        public long UpdateNewSchedule(FileSchedule schedule)
        {
            if (!schedule.Id.HasValue) throw new ArgumentException("Schedule Id is null");

			// The lookup ignores the row type, so SetType below re-tags whatever row has this key
			// as a file schedule.
			var fileSchedule = _synchEntitiesDbContext.NewSchedules
				.FirstOrDefault(s => s.NewScheduleId == schedule.Id);

            if (fileSchedule == null) throw new Exception(string.Format("Schedule with id = '{0}' doesnt exist", schedule.Id));

            fileSchedule.Name = schedule.Name;
            fileSchedule.JsonSchedule = JsonConvert.SerializeObject(schedule, _jsonTimeSettingsConverter, _jsonTriggerConverter);
            fileSchedule.SetType(NewScheduleType.FileSchedule);
			
			// Removal and re-adding of triggers are committed together by the single SaveChanges
			// below. New rows point at the schedule through the navigation property, not the key.
			var triggersToRemove = _synchEntitiesDbContext.NewTriggers.Where(x => x.NewScheduleId.Equals(fileSchedule.NewScheduleId)).ToList();
			_synchEntitiesDbContext.NewTriggers.RemoveRange( triggersToRemove );

			var newTriggers = schedule.Triggers.Select(item => new NewTrigger()
			{
				 NewSchedule = fileSchedule,
				 JsonTrigger = JsonConvert.SerializeObject(item)
			});
			foreach (var item in newTriggers)
			{
				_synchEntitiesDbContext.NewTriggers.Add(item);
			}


            _synchEntitiesDbContext.SaveChanges();
            return fileSchedule.NewScheduleId;
        }

        public void DeleteNewSchedule(long scheduleId)
        {
            var fileSchedule = _synchEntitiesDbContext.NewSchedules.FirstOrDefault(s => s.NewScheduleId == scheduleId);
            // A missing key throws instead of returning quietly, so callers must handle the
            // exception for unknown ids.
            if (fileSchedule == null) throw new Exception(string.Format("Schedule with id = '{0}' doesnt exist", scheduleId));

            _synchEntitiesDbContext.Remove(fileSchedule);
            _synchEntitiesDbContext.SaveChanges();
        }
        #region Fields

        private readonly SynchEntitiesDbContext _synchEntitiesDbContext;
        private readonly ILogger _logger;
        private readonly JsonTriggerConverter<Trigger> _jsonTriggerConverter;
        private readonly JsonTimeSettingsConverter<BaseTimeOption> _jsonTimeSettingsConverter;
        #endregion
    }
}
