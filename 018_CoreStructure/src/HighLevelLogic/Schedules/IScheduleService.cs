/*
 * Contract for managing file and database schedules. It looks them up by local long id or API
 * Guid, lists them, adds, edits and deletes them, and has separate asynchronous calls that delete
 * on the backend. The add and edit calls return the local id as Task<long>, and a recreate call
 * covers schedules that were deleted.
 */
using CoreStructure.ApiContracts;
using CoreStructure.TaskScheduler;
using Schedules.Schedules;
using S = Schedules;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CoreStructure.MultiTaskTransferInformation.Model;
using CoreStructure.TaskScheduler.Enums;
using CoreStructure.ProtocolndependentControllers;
using CoreStructure.RemoteCommunication;
using CoreStructure.HighLevelLogic.TasksHelpers;
using BaseStructures;
using CoreStructure.HighLevelLogic.Schedules;

namespace CoreStructure.HighLevelLogic.Schedules
{
	public interface IScheduleService
	{
		FileSchedule GetFileScheduleByApiId(Guid id);
		List<FileScheduleServiceGetModel> GetFileSchedules();
		/// <summary>
		/// This ScheduleType is the one in CoreStructure.TaskScheduler, defaulting to Normal. It is
		/// a different type from the Schedules.Enums ScheduleType that RecreateScheduleIfDeleted
		/// takes.
		/// </summary>
		Task<long> AddFileSchedule(FileSchedule schedule, CoreStructure.TaskScheduler.ScheduleType scheduleType = CoreStructure.TaskScheduler.ScheduleType.Normal);
		/// <summary>
		/// When omitted, id is Guid.Empty, defaultTag is null, predefinedName is false and
		/// sentRequestToBackend is true.
		/// </summary>
		Task<long> EditFileSchedule(FileSchedule schedule, bool newDefaultName, Guid id = default, string defaultTag = null, bool predefinedName = false, bool sentRequestToBackend = true);
		DbScheduleServiceGetModel GetDbSchedule(long id);
		FileScheduleServiceGetModel GetFileScheduleModel(long id);
		long GetDbScheduleId(Guid id);
		long GetFileScheduleId(Guid id);
		List<DbScheduleServiceGetModel> GetDbSchedules();
		Task<long> AddDbSchedule(DatabaseSchedule schedule, NewScheduleType newScheduleType, CoreStructure.TaskScheduler.ScheduleType scheduleType = CoreStructure.TaskScheduler.ScheduleType.Normal);
		Task<long> EditDbSchedule(DatabaseSchedule schedule, bool newDefaultName, Guid id = default, string defaultTag = null, bool sentRequestToBackend = true);
		/// <summary>
		/// Both the id and the result are nullable, so callers handle null on each side.
		/// </summary>
		DateTime? GetScheduleNextRunTime(long? scheduleId);
		long GetDbScheduleIdFromScheduleTag(string scheduleTag);
		Guid GetDbScheduleApiId(long id);
		/// <summary>
		/// Local deletes are synchronous, keyed by long and return a long. Their backend
		/// counterparts are asynchronous and keyed by Guid.
		/// </summary>
		long DeleteFileSchedule(long id);
		Task DeleteFileScheduleBackend(Guid id);
		long DeleteDbSchedule(long id);
		Task DeleteDbScheduleBackend(Guid id);
		/// <summary>
		/// A separate backend delete exists for PostgreSQL database schedules, alongside
		/// DeleteDbScheduleBackend.
		/// </summary>
		Task DeletePostgeSqlDbScheduleBackend(Guid id);
		List<object> GetTasksForSchedule(long id);
		int GetFileTasksCount(long scheduleId);
		long GetScheduleIdByApiId(Guid scheduleId);
		/// <summary>
		/// Returns Guid?, so a null result must be handled by the caller.
		/// </summary>
		Task<Guid?> RecreateScheduleIfDeleted(Guid id, S.Enums.ScheduleType newScheduleType);
	}
}
