/*
 * Coordinates file and database backup schedules across three stores: the remote schedules API,
 * the local repository and the operating system task scheduler. Creating a schedule sends it to
 * the backend first to get its remote Guid, stores it locally with that Guid, then registers one
 * OS task per stored trigger. Editing deletes the OS tasks named from the schedule's trigger ids
 * and registers them again, and local deletion removes OS tasks before the rows. Most public
 * methods hold the lock manager's read lock for queries or its write lock for changes, and usually
 * create one options object per call that their repository calls share.
 */
using Communication.BackupTasks;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.TaskScheduler;
using CoreStructure.TaskScheduler.Enums;
using CoreStructure.TaskScheduler.Exceptions;
using HighLevel.Managers.Exceptions;
using Microsoft.Win32.TaskScheduler;
using NLog;
using Schedules.Schedules;
using Schedules.Validation;
using Schedules.WindowsSchedules;
using SynchDb.DomainReposities.Schedules;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using Schedule = Schedules.Schedules.Schedule;

namespace HighLevel.Managers.ScheduleServices
{
	public class ScheduleService : IScheduleService
	{
		private readonly IScheduleValidator _scheduleValidator;
		private readonly IWindowsScheduleManager _windowsScheduleManager;
		private readonly IScheduleNamingService _scheduleNamingService;
		private readonly ISynchronizationDatabase _synchronizationDatabase;
		/// <summary>
		/// Queries take its read lock and changes take its write lock; each is released in a
		/// finally block, so a thrown exception does not leave it held.
		/// </summary>
		private readonly IServiceLevelLockManager _lockManager;
		private readonly ISchedulesClient _schedulesClient;
		private readonly ILogger _logger;
		/// <summary>
		/// Resolved under the "NewEachTimeNoTransaction" registration; methods call CreateOptions
		/// once at their start and pass that object down to the repository.
		/// </summary>
		private readonly IDbOptionsProvider _dbOptionsProvider;
		private readonly ISchedulesRepositoryFacade _scheduleRepositoryFacade;
		
		public ScheduleService(IScheduleValidator scheduleValidator, IWindowsScheduleManager windowsScheduleManager, IScheduleNamingService scheduleNamingService,
			ISynchronizationDatabase synchronizationDatabase, IServiceLevelLockManager lockManager, [Unity.Dependency("NewEachTimeNoTransaction")] IDbOptionsProvider dbOptionsProvider, ISchedulesClient client, ILogger logger,
			ISchedulesRepositoryFacade scheduleFacade)
		{
			_scheduleValidator = scheduleValidator;
			_windowsScheduleManager = windowsScheduleManager;
			_scheduleNamingService = scheduleNamingService;
			_synchronizationDatabase = synchronizationDatabase;
			_lockManager = lockManager;
			_schedulesClient = client;
			_logger = logger;
			_dbOptionsProvider = dbOptionsProvider;
			_scheduleRepositoryFacade = scheduleFacade;
		}

		#region File

		/// <summary>
		/// The Guid is looked up both as a database and as a file schedule. When both match, the
		/// database id is returned, and when neither matches, DbOrFileScheduleNotFoundException is
		/// thrown.
		/// </summary>
		public long GetScheduleIdByApiId(Guid scheduleId)
		{
			_lockManager.EnterReadLock();
			try
			{
				var options = _dbOptionsProvider.CreateOptions();
				var dbSchedule = _scheduleRepositoryFacade.GetDbScheduleIdByApiId(scheduleId, options);
				var fileSchedule = _scheduleRepositoryFacade.GetFileScheduleIdByApiId(scheduleId, options);
				if (dbSchedule != null)
				{
					return dbSchedule.Value;
				}
				else if (fileSchedule != null)
				{
					return fileSchedule.Value;
				}
				throw new DbOrFileScheduleNotFoundException(scheduleId);

			}
			finally
			{
				_lockManager.ExitReadLock();
			}
		}

		public FileSchedule GetFileScheduleByApiId(Guid id)
		{
			_lockManager.EnterReadLock();
			try
			{
				var options = _dbOptionsProvider.CreateOptions();
				return _scheduleRepositoryFacade.GetFileScheduleByGuid(id, options);
			}
			finally
			{
				_lockManager.ExitReadLock();
			}
		}

		/// <summary>
		/// Each listed schedule that has a local Id gets its predefined-name flag and tag from its
		/// default properties; schedules without an Id are returned as the repository gave them.
		/// </summary>
		public List<FileScheduleServiceGetModel> GetFileSchedules()
		{
			_lockManager.EnterReadLock();
			try
			{
				var options = _dbOptionsProvider.CreateOptions();
				var fileSchedules = _scheduleRepositoryFacade.GetFileSchedules(options);
				
				foreach (var schedule in fileSchedules)
				{
					if (schedule.Id != null)
					{
						var defaultSchedulesProperties = _scheduleRepositoryFacade.GetDefaultFileScheduleProperties(schedule.Id.Value, options);
						schedule.HasPredefinedName = defaultSchedulesProperties.HasPredefinedName;
						var defaultScheduleApiType = MapDefaultScheduleName(defaultSchedulesProperties.PredefinedScheduleTag);
						// A stored tag that maps to None, such as null, "N" or an unknown letter,
						// is exposed as null rather than as None.
						if (defaultScheduleApiType == DefaultScheduleApiType.None)  
							schedule.PredefinedScheduleTag = null;
						else
							schedule.PredefinedScheduleTag = MapDefaultScheduleName(defaultSchedulesProperties.PredefinedScheduleTag);
					}
				}

				return fileSchedules;
			}
			finally
			{
				_lockManager.ExitReadLock();
			}
		}

		/// <summary>
		/// Validation and the duplicate-name check run before the write lock is taken, and the name
		/// check goes through GetFileSchedules, which takes the read lock itself.
		/// </summary>
		public async Task<long> AddFileSchedule(FileSchedule schedule, ScheduleType scheduleType)
		{
			if (!_scheduleValidator.Validate(schedule))
				throw new BadRequestException();
			if (GetFileSchedules().Any(x => x.Name == schedule.Name))
				throw new ScheduleNameAlreadyExistsException();

			_lockManager.EnterWriteLock();
			try
			{
				// The second argument is true for every schedule type except Normal.
				FileScheduleAPI newSchedule = await _schedulesClient.AddFileSchedule(schedule, scheduleType != ScheduleType.Normal);

				// The backend is called before anything is stored because its returned Id becomes
				// the remote key of the local row; if that call throws, nothing is written locally
				// or to the task scheduler.
				var options = _dbOptionsProvider.CreateOptions();
				long newId = _scheduleRepositoryFacade.AddFileSchedule(schedule, newSchedule.Id, scheduleType, options);
				// OS tasks are built from the triggers just stored under newId; if registration
				// throws, the exception propagates after the local row has already been written.
				CreateWindowsSchedule(newId, options, schedule.RunTaskAfterBreak);

				return newId;
			}
			finally
			{
				_lockManager.ExitWriteLock();
			}
		}

		public async Task<long> EditFileSchedule(FileSchedule schedule, bool newDefaultName, Guid id, string defaultTag = null, bool predefinedName = false, bool sentRequestToBackend = true)
		{
			_lockManager.EnterWriteLock();
			try
			{
				var options = _dbOptionsProvider.CreateOptions();
				// Throws DbOrFileScheduleNotFoundException before anything is sent or changed when
				// the Guid matches no file schedule.
				var oldScheduleId = GetFileScheduleId(id);
				GetFileScheduleModel(oldScheduleId);

				// With sentRequestToBackend false, only the local rows and the OS tasks are
				// updated.
				if (sentRequestToBackend)
				{
					var newSchedule = await _schedulesClient.UpdateFileSchedule(schedule, null, id);
				}

				_scheduleRepositoryFacade.UpdateFileSchedule(schedule, newDefaultName, id, options, defaultTag, predefinedName);

				// schedule.Id must be set by the caller, since .Value throws on null. Each stored
				// trigger id yields the name of an OS task to delete, and the tasks are then
				// registered again from the triggers stored after the update.
				var triggerIds = _scheduleRepositoryFacade.GetTriggerIdsForSchedule(schedule.Id.Value, options);

				foreach (var triggerId in triggerIds)
				{
					var oldScheduleName = _scheduleNamingService.GetScheduleName(triggerId);
					_windowsScheduleManager.DeleteWindowsSchedule(oldScheduleName);
				}

				var schedulePassedParameters = _scheduleNamingService.GetScheduleParameters(schedule.Id.Value);

				CreateWindowsSchedule(schedule.Id.Value, options, schedule.RunTaskAfterBreak);

				return schedule.Id.Value;
			}
			finally
			{
				_lockManager.ExitWriteLock();
			}
		}

		public long DeleteFileSchedule(long id)
		{
			_lockManager.EnterWriteLock();
			try
			{
				var options = _dbOptionsProvider.CreateOptions();
				// Trigger ids are read and their OS tasks removed before the repository delete,
				// because the task names are derived from those ids. The backend copy is removed
				// separately through DeleteFileScheduleBackend.
				var triggerIds = _scheduleRepositoryFacade.GetTriggerIdsForSchedule(id, options);

				foreach (var triggerId in triggerIds)
				{
					_windowsScheduleManager.DeleteWindowsSchedule(_scheduleNamingService.GetScheduleName(triggerId));
				}

				_scheduleRepositoryFacade.DeleteFileSchedule(id, options);

				return id;
			}
			finally
			{
				_lockManager.ExitWriteLock();
			}
		}

		public async Task DeleteFileScheduleBackend(Guid id)
		{
			// Only the backend is called; no lock is taken, and local rows and OS tasks stay as
			// they are.
			await _schedulesClient.DeleteFileSchedule(id);
		}

		public long GetFileScheduleId(Guid id)
		{
			_lockManager.EnterReadLock();
			try
			{
				var options = _dbOptionsProvider.CreateOptions();
				var schedule = _scheduleRepositoryFacade.GetFileScheduleByGuid(id, options);
				// A missing schedule throws DbOrFileScheduleNotFoundException; a found one must
				// carry a local Id, or Id.Value throws.
				if (schedule == null)
				{
					throw new DbOrFileScheduleNotFoundException(id);
				}
				return schedule.Id.Value;
			}
			finally
			{
				_lockManager.ExitReadLock();
			}
		}

		public FileScheduleServiceGetModel GetFileScheduleModel(long id)
		{
			_lockManager.EnterReadLock();
			try
			{
				var options = _dbOptionsProvider.CreateOptions();
				var schedule = _scheduleRepositoryFacade.GetFileScheduleApiModel(id, options);
				if (schedule == null)
				{
					throw new DbOrFileScheduleNotFoundException(id);
				}
				// Adds the predefined-name flag and the mapped tag in the same way as
				// GetFileSchedules, so None again becomes null.
				var scheduleProperties = _scheduleRepositoryFacade.GetDefaultFileScheduleProperties(id, options);
				schedule.HasPredefinedName = scheduleProperties.HasPredefinedName;
				  
				var defaultScheduleApiType = MapDefaultScheduleName(scheduleProperties.PredefinedScheduleTag);
				if (defaultScheduleApiType == DefaultScheduleApiType.None)  
					schedule.PredefinedScheduleTag = null;
				else
					schedule.PredefinedScheduleTag = MapDefaultScheduleName(scheduleProperties.PredefinedScheduleTag);

				return schedule;
			}
			finally
			{
				_lockManager.ExitReadLock();
			}
		}

		#endregion

		#region Db

		public DbScheduleServiceGetModel GetDbSchedule(long id)
		{
			_lockManager.EnterReadLock();
			try
			{
				var options = _dbOptionsProvider.CreateOptions();
				var schedule = _scheduleRepositoryFacade.GetDbScheduleApiModel(id, options);
				if (schedule == null)
				{
					throw new DbOrFileScheduleNotFoundException(id);
				}
				// Tag enrichment is done only when the returned model carries an Id.
				if (schedule.Id != null)
				{
					var scheduleProperties = _scheduleRepositoryFacade.GetDefaultDbScheduleProperties(schedule.Id.Value, options);
					schedule.HasPredefinedName = scheduleProperties.HasPredefinedName;
					var defaultScheduleApiType = MapDefaultScheduleName(scheduleProperties.PredefinedScheduleTag);
					if (defaultScheduleApiType == DefaultScheduleApiType.None)  
						schedule.PredefinedScheduleTag = null;
					else
						schedule.PredefinedScheduleTag = MapDefaultScheduleName(scheduleProperties.PredefinedScheduleTag);
				}
				
				return schedule;
			}
			finally
			{
				_lockManager.ExitReadLock();
			}
		}

		public long GetDbScheduleId(Guid id)
		{
			_lockManager.EnterReadLock();
			try
			{
				var options = _dbOptionsProvider.CreateOptions();
				var schedule = _scheduleRepositoryFacade.GetDbScheduleByGuid(id, options);
				if (schedule == null)
				{
					throw new DbOrFileScheduleNotFoundException(id);
				}
				return schedule.Id.Value;
			}
			finally
			{
				_lockManager.ExitReadLock();
			}
		}
		
		public List<DbScheduleServiceGetModel> GetDbSchedules()
		{
			_lockManager.EnterReadLock();
			try
			{
				var options = _dbOptionsProvider.CreateOptions();
				var schedules = _scheduleRepositoryFacade.GetDbSchedules(options);

				// The whole list is logged at Info level as structured content.
				_logger.Info("{message} {content}", "Getting Schedules from local database", schedules);

				foreach (var schedule in schedules)
				{
					if (schedule.Id != null)
					{
						var defaultScheduleProperties = _scheduleRepositoryFacade.GetDefaultDbScheduleProperties(schedule.Id.Value, options);
						schedule.HasPredefinedName = defaultScheduleProperties.HasPredefinedName;
						var defaultScheduleApiType = MapDefaultScheduleName(defaultScheduleProperties.PredefinedScheduleTag);
						if (defaultScheduleApiType == DefaultScheduleApiType.None) 
							schedule.PredefinedScheduleTag = null;
						else
							schedule.PredefinedScheduleTag = MapDefaultScheduleName(defaultScheduleProperties.PredefinedScheduleTag);
					}
				}

				return schedules;
			}
			finally
			{
				_lockManager.ExitReadLock();
			}
		}

		public async Task<long> AddDbSchedule(DatabaseSchedule schedule, NewScheduleType newScheduleType, ScheduleType scheduleType)
		{
			if (!_scheduleValidator.Validate(schedule))
				throw new BadRequestException();

			_lockManager.EnterWriteLock();
			try
			{
				// Clearing the Id sends the schedule to the backend without a local id; the new
				// local id comes back from the repository call below.
				schedule.Id = null;
				DatabaseScheduleAPI newSchedule = await _schedulesClient.AddDatabaseSchedule(schedule, scheduleType != ScheduleType.Normal);

				var options = _dbOptionsProvider.CreateOptions();
				long newId = _scheduleRepositoryFacade.AddDbSchedule(schedule, newSchedule.Id, scheduleType, newScheduleType, options);
				CreateWindowsSchedule(newId, options, schedule.RunTaskAfterBreak);

				return newId;
			}
			finally
			{
				_lockManager.ExitWriteLock();
			}
		}

		public async Task<long> EditDbSchedule(DatabaseSchedule schedule, bool newDefaultName, Guid id, string defaultTag = null, bool sentRequestToBackend = true)
		{
			_lockManager.EnterWriteLock();
			try
			{
				var options = _dbOptionsProvider.CreateOptions();

				var oldScheduleId = GetDbScheduleId(id);
				var oldSchedule = GetDbSchedule(oldScheduleId);
				// The backend Guid is read from the stored row and used as the repository key,
				// while the Guid argument addresses the backend update.
				var backendId = GetDbScheduleApiId(oldScheduleId);

				// Computed before the update, so it reflects the passed tag or, without one, the
				// tag currently stored.
				var isDefaultSchedule = IsDefaultSchedule(schedule, defaultTag);

				if (sentRequestToBackend)
				{
					var newSchedule = await _schedulesClient.UpdateDatabaseSchedule(schedule, isDefaultSchedule, id);
				}

				_scheduleRepositoryFacade.UpdateDbSchedule(schedule, newDefaultName, backendId, options, defaultTag);

				var triggerIds = _scheduleRepositoryFacade.GetTriggerIdsForSchedule(schedule.Id.Value, options);
				foreach (var trigger in triggerIds)
				{
					_windowsScheduleManager.DeleteWindowsSchedule(_scheduleNamingService.GetScheduleName(trigger));
				}

				var schedulePassedParameters = _scheduleNamingService.GetScheduleParameters(schedule.Id.Value);

				CreateWindowsSchedule(schedule.Id.Value, options, schedule.RunTaskAfterBreak);

				return schedule.Id.Value;
			}
			finally
			{
				_lockManager.ExitWriteLock();
			}
		}

		/// <summary>
		/// Tells whether a schedule counts as predefined. An explicit defaultTag wins, otherwise
		/// the stored tag is read, and "N" marks a non-default schedule. Example: defaultTag "O"
		/// gives true and "N" gives false; with no tag and no Id, or with no stored tag, the result
		/// is null.
		/// </summary>
		private bool? IsDefaultSchedule(Schedule schedule, string defaultTag)
		{
			var notDefaultTagString = 'N'.ToString();
			if (defaultTag != null)
				return defaultTag != notDefaultTagString;
			if (schedule.Id == null)
				return null;

			// These repository calls receive null options rather than an options object from the
			// caller.
			var scheduleProp =
				schedule.Type == Schedules.Enums.ScheduleType.FileSchedule
					? _scheduleRepositoryFacade.GetDefaultFileScheduleProperties(schedule.Id.Value, null)
					: _scheduleRepositoryFacade.GetDefaultDbScheduleProperties(schedule.Id.Value, null);
			var tag = scheduleProp?.PredefinedScheduleTag;
			if (tag == null)
				return null;

			return tag != notDefaultTagString;
		}

		public long DeleteDbSchedule(long id)
		{
			_lockManager.EnterWriteLock();
			try
			{
				var options = _dbOptionsProvider.CreateOptions();
				// As with file schedules, OS tasks are removed by trigger id before the rows are
				// deleted; the backend copy goes through DeleteDbScheduleBackend or
				// DeletePostgeSqlDbScheduleBackend.
				var triggerIds = _scheduleRepositoryFacade.GetTriggerIdsForSchedule(id, options);
				foreach (var trigger in triggerIds)
				{
					_windowsScheduleManager.DeleteWindowsSchedule(_scheduleNamingService.GetScheduleName(trigger));
				}
				_scheduleRepositoryFacade.DeleteDbSchedule(id, options);

				return id;
			}
			finally
			{
				_lockManager.ExitWriteLock();
			}
		}

		public async Task DeleteDbScheduleBackend(Guid id)
		{
			await _schedulesClient.DeleteDatabaseSchedule(id);
		}

		public async Task DeletePostgeSqlDbScheduleBackend(Guid id)
		{
			await _schedulesClient.DeletePostgeSqlDbSchedule(id);
		}

		#endregion

		#region Common

		public List<object> GetTasksForSchedule(long id)
		{
			_lockManager.EnterReadLock();
			try
			{
				var options = _dbOptionsProvider.CreateOptions();
				var dbTasks = _scheduleRepositoryFacade.GetDbTasksForSchedule(id, options);
				var fileTasks = _scheduleRepositoryFacade.GetFileTasksForSchedule(id, options);

				// Database tasks come first and file tasks after them, in one untyped list.
				var tasks = new List<object>();

				tasks.AddRange(dbTasks);
				tasks.AddRange(fileTasks);

				return tasks;
			}
			finally
			{
				_lockManager.ExitReadLock();
			}
		}

		public int GetFileTasksCount(long id)
		{
			_lockManager.EnterReadLock();
			try
			{
				return _scheduleRepositoryFacade.GetFileTasksCount(id, _dbOptionsProvider.CreateOptions());
			}
			finally
			{
				_lockManager.ExitReadLock();
			}
		}

		/// <summary>
		/// Returns the earliest next run time among the OS tasks of the schedule's triggers, or
		/// null when there are none. A null scheduleId is looked up as 0. Example: tasks due at
		/// 10:00 and 08:00 give 08:00.
		/// </summary>
		public DateTime? GetScheduleNextRunTime(long? scheduleId)
		{
			var options = _dbOptionsProvider.CreateOptions();
			var triggerIds = _scheduleRepositoryFacade.GetTriggerIdsForSchedule(scheduleId.GetValueOrDefault(), options);

			DateTime? result = null;

			if (triggerIds.Any())
			{
				// Starts at MaxValue so that any real time replaces it; result is set only on a
				// replacement, so it stays null when every task is missing or reports
				// DateTime.MinValue.
				DateTime? earliestRunTime = DateTime.MaxValue;

				foreach (var triggerId in triggerIds)
				{
					var task = _windowsScheduleManager.GetWindowsSchedule(_scheduleNamingService.GetScheduleName(triggerId));

					if (task == null || task.NextRunTime == DateTime.MinValue)
						continue;

					var nextRunTime = task.NextRunTime;
					if (nextRunTime < earliestRunTime)
					{
						earliestRunTime = task.NextRunTime;
						result = earliestRunTime;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Maps the three named tags to the ids of the default database schedules. Any other text
		/// is parsed as a number, and text that fails to parse yields 0, because TryParse sets the
		/// out value to 0. A named tag throws InvalidOperationException if its default id is null.
		/// </summary>
		public long GetDbScheduleIdFromScheduleTag(string scheduleTag)
		{
			long id;
			var options = _dbOptionsProvider.CreateOptions();
			switch (scheduleTag)
			{
				case "optimal":
					id = _synchronizationDatabase.GetDefaultScheduleDbOptimalId(options).Value;
					break;
				case "often":
					id = _synchronizationDatabase.GetDefaultScheduleDbOftenId(options).Value;
					break;
				case "weekly":
					id = _synchronizationDatabase.GetDefaultScheduleDbWeeklyId(options).Value;
					break;
				default:
					Int64.TryParse(scheduleTag, out id);
					break;
			}
			return id;
		}

		public Guid GetDbScheduleApiId(long id)
		{
			var options = _dbOptionsProvider.CreateOptions();
			return _scheduleRepositoryFacade.GetDbScheduleApiId(id, options);
		}

		public async Task<Guid?> RecreateScheduleIfDeleted(Guid id, Schedules.Enums.ScheduleType newScheduleType)
		{
			var options = _dbOptionsProvider.CreateOptions();

			var defaultType = _scheduleRepositoryFacade.GetDbScheduleDefault(id, options);
			CoreStructure.TaskScheduler.ScheduleType? scheduleType = null;

			if (!string.IsNullOrEmpty(defaultType))
			{
				// The first character of the stored string is compared with the enum's underlying
				// integer values, so each member's value is read as a character code. With no
				// match, FirstOrDefault gives the enum's zero value, not null.
				scheduleType = Enum.GetValues(typeof(CoreStructure.TaskScheduler.ScheduleType))
					.Cast<CoreStructure.TaskScheduler.ScheduleType>().FirstOrDefault(e => (int)e == defaultType[0]);
			}

			// When defaultType is null or empty, scheduleType stays null, and the lifted null !=
			// Normal comparison is true, so the backend add receives true.
			switch (newScheduleType)
			{
				case Schedules.Enums.ScheduleType.FileSchedule:
					var fileSchedule = _scheduleRepositoryFacade.GetFileScheduleByGuid(id, options);
					// The backend issues a new Guid, which replaces the stored remote id of the
					// existing local row; the local triggers and OS tasks are left as they are.
					var newFileSchedule = await _schedulesClient.AddFileSchedule(fileSchedule, scheduleType != CoreStructure.TaskScheduler.ScheduleType.Normal);
					Guid? newId = newFileSchedule.Id;
					_scheduleRepositoryFacade.SetScheduleNewRemoteId(fileSchedule.Id.Value, newId.Value, null);
					return newId;
				case Schedules.Enums.ScheduleType.DatabaseSchedule:
				// Postgres schedules are recreated through the database-schedule endpoint.
				case Schedules.Enums.ScheduleType.PostgresSchedule:
					var schedule = _scheduleRepositoryFacade.GetDbScheduleByGuid(id, options);
					var newSchedule = await _schedulesClient.AddDatabaseSchedule(schedule, scheduleType != CoreStructure.TaskScheduler.ScheduleType.Normal);
					newId = newSchedule.Id;
					_scheduleRepositoryFacade.SetScheduleNewRemoteId(schedule.Id.Value, newId.Value, null);
					return newId;
			}

			// Any other schedule type ends here with a plain Exception.
			throw new Exception();
		}

		#endregion

		#region Private

		/// <summary>
		/// Registers one OS task for each trigger stored for the schedule. Each task is named and
		/// given parameters from its trigger id and is started through the launcher path, which is
		/// read once. A failure is traced and rethrown, so tasks already registered for earlier
		/// triggers stay in place.
		/// </summary>
		private void CreateWindowsSchedule(long scheduleId, IDbAccessOptions dbOptions, bool runTaskAfterBreak)
		{
			var triggers = _scheduleRepositoryFacade.GetAllTriggersByScheduleId(scheduleId, dbOptions);

			var scheduleLauncherPath = _scheduleNamingService.GetLauncherPath();
			foreach (var trigger in triggers)
			{
				var scheduleName = _scheduleNamingService.GetScheduleName(trigger.Id);
				var schedulePassedParameters = _scheduleNamingService.GetScheduleParameters(trigger.Id);

				try
				{
					_windowsScheduleManager.CreateWindowsSchedule(trigger.Trigger, scheduleName, scheduleLauncherPath, schedulePassedParameters, runTaskAfterBreak);
				}
				catch (Exception)
				{
					_logger.Trace("{message}", "Error while adding windows schedule");
					throw;
				}
			}
		}

		/// <summary>
		/// Groups the single-letter stored tags into three API types. Null, "N" and any other
		/// letter match no case and stay None.
		/// </summary>
		private DefaultScheduleApiType MapDefaultScheduleName(string entityType)
		{
			var predefinedScheduleTagEntity = DefaultScheduleApiType.None;
			switch (entityType)
			{
				case "F":
				case "D":
				case "P":
					predefinedScheduleTagEntity = DefaultScheduleApiType.Weekly;
					break;
				case "O":
				case "B":
				case "R":
					predefinedScheduleTagEntity = DefaultScheduleApiType.Optimal;
					break;
				case "E":
				case "W":
				case "S":
					predefinedScheduleTagEntity = DefaultScheduleApiType.Often;
					break;
			}

			return predefinedScheduleTagEntity;
		}

		#endregion
	}
}
