/*
 * Stores database schedules through the Entity Framework context as NewSchedule rows tagged with
 * the DbSchedule type. Each row holds the whole schedule as JSON, written with the custom
 * time-settings and trigger converters, plus one NewTrigger row per merged trigger. Reads filter
 * on the DbSchedule type, deserialize the JSON with the same converters and copy the row key into
 * Id. Add saves twice so the schedule key exists before trigger rows use it. Update replaces all
 * trigger rows and saves once.
 */
using CoreStructure.TaskScheduler.Enums;
using Newtonsoft.Json;
using NLog;
using Schedules.AppTriggers;
using Schedules.Converters.JsonConverters;
using Schedules.Schedules;
using Schedules.TimeSettings;
using SynchDb.Models.NewSchedules;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace SynchDb.NewSchedulesRepositories
{
	public class DbScheduleRepository : IScheduleRepository<DatabaseSchedule>
	{
		/// <summary>
		/// The converters are built once here and reused for every serialize and deserialize call,
		/// so writes and reads use matching JSON shapes.
		/// </summary>
		public DbScheduleRepository(SynchEntitiesDbContext synchEntitiesDbContext, ILogger logger)
		{
			_synchEntitiesDbContext = synchEntitiesDbContext;
			_logger = logger;
			_jsonTriggerConverter = new JsonTriggerConverter<Trigger>();
			_jsonTimeSettingsConverter = new JsonTimeSettingsConverter<BaseTimeOption>();
		}

		public long AddNewSchedule(DatabaseSchedule schedule)
		{
			var dbSchedule = new NewSchedule()
			{
				Name = schedule.Name,
				JsonSchedule = JsonConvert.SerializeObject(schedule, _jsonTimeSettingsConverter, _jsonTriggerConverter),
			};
			// The type tag is what the read methods filter on; a row without it would never be
			// returned by them.
			dbSchedule.SetType(NewScheduleType.DbSchedule);

			_synchEntitiesDbContext.NewSchedules.Add(dbSchedule);
			// This first save is needed so dbSchedule.NewScheduleId holds the stored key before
			// the trigger rows copy it.
			_synchEntitiesDbContext.SaveChanges();
			// The Select is lazy and only runs in the loop below, after the key is set. Triggers
			// are serialized with default settings, without the custom converters used for the
			// schedule JSON.
			var triggers = schedule
				.MergeTriggers()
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

		public long UpdateNewSchedule(DatabaseSchedule schedule)
		{
			if (!schedule.Id.HasValue) throw new ArgumentException("Schedule Id is null");

			// The lookup matches on the key alone, and SetType below sets the row to DbSchedule
			// whatever type it had before.
			var dbSchedule = _synchEntitiesDbContext.NewSchedules
				.FirstOrDefault(s => s.NewScheduleId == schedule.Id);

			if (dbSchedule == null)
				throw new Exception(string.Format("Schedule with id = '{0}' doesnt exist", schedule.Id));

			dbSchedule.Name = schedule.Name;
			dbSchedule.JsonSchedule = JsonConvert.SerializeObject(schedule,  _jsonTimeSettingsConverter, _jsonTriggerConverter);
			dbSchedule.SetType(NewScheduleType.DbSchedule);

			// Old trigger rows are removed and new ones added in the same SaveChanges. The new
			// rows are linked through the NewSchedule navigation property instead of the key.
			var triggersToRemove = _synchEntitiesDbContext.NewTriggers.Where(x => x.NewScheduleId.Equals(dbSchedule.NewScheduleId)).ToList();
			_synchEntitiesDbContext.NewTriggers.RemoveRange(triggersToRemove);

			var newTriggers = schedule.MergeTriggers().Select(item => new NewTrigger()
			{
				NewSchedule = dbSchedule,
				JsonTrigger = JsonConvert.SerializeObject(item)
			});

			foreach (var item in newTriggers)
			{
				_synchEntitiesDbContext.NewTriggers.Add(item);
			}

			_synchEntitiesDbContext.SaveChanges();
			return dbSchedule.NewScheduleId;
		}

		public void DeleteNewSchedule(long scheduleId)
		{
			var dbSchedule = _synchEntitiesDbContext.NewSchedules.FirstOrDefault(s => s.NewScheduleId == scheduleId);

			if (dbSchedule == null)
				throw new Exception(string.Format("Schedule with id = '{0}' doesnt exist", scheduleId));

			_synchEntitiesDbContext.Remove(dbSchedule);
			_synchEntitiesDbContext.SaveChanges();
		}

		public DatabaseSchedule GetNewSchedule(long scheduleId)
		{
			// Triggers are eagerly loaded, but the returned object is built only from
			// JsonSchedule. A row of another type, or a missing key, gives null.
			var schedule = _synchEntitiesDbContext.NewSchedules
				.Where(x => x.Type == (short)NewScheduleType.DbSchedule)
				.Include(x => x.NewTriggers)
				.FirstOrDefault(s => s.NewScheduleId == scheduleId);

			if (schedule != null)
			{
				var sched = JsonConvert.DeserializeObject<DatabaseSchedule>(schedule.JsonSchedule, _jsonTimeSettingsConverter, _jsonTriggerConverter);
				
				if (sched != null)
				{
					// The row key overrides whatever Id the JSON holds. On insert the schedule was
					// serialized before its key existed.
					sched.Id = schedule.NewScheduleId;
					return sched;
				}

			}

			return null;
		}

		public List<DatabaseSchedule> GetNewSchedules()
		{
			var schedules = _synchEntitiesDbContext.NewSchedules
				.Where(x => x.Type == (short)NewScheduleType.DbSchedule)
				.Include(x => x.NewTriggers);

			var result = new List<DatabaseSchedule>();

			// Enumerating runs the query; rows whose JSON deserializes to null are skipped without
			// notice.
			foreach (var item in schedules)
			{
				var sched = JsonConvert.DeserializeObject<DatabaseSchedule>(item.JsonSchedule, _jsonTimeSettingsConverter, _jsonTriggerConverter);
				if (sched != null)
				{
					sched.Id = item.NewScheduleId;
					result.Add(sched);
				}
			}
			return result;
		}

		#region Fields

		private readonly SynchEntitiesDbContext _synchEntitiesDbContext;
		private readonly ILogger _logger;
		private readonly JsonTriggerConverter<Trigger> _jsonTriggerConverter;
		private readonly JsonTimeSettingsConverter<BaseTimeOption> _jsonTimeSettingsConverter ;
		#endregion
	}
}
