/*
 * Declares the asynchronous add, update and delete calls for file and database schedules. Add and
 * update return the API form of the schedule, and delete takes only its Guid.
 */
using System;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.HighLevelLogic.Schedules;
using Schedules.Schedules;

namespace Communication.BackupTasks
{
	public interface ISchedulesClient
	{
		Task<FileScheduleAPI> AddFileSchedule(FileSchedule request, bool isDefaultSchedule);
		/// <summary>
		/// Update differs from add in two ways: the default flag is nullable, and the schedule's
		/// Guid is passed last.
		/// </summary>
		Task<FileScheduleAPI> UpdateFileSchedule(FileSchedule request, bool? isDefaultSchedule, Guid id);
		Task DeleteFileSchedule(Guid id);
		Task<DatabaseScheduleAPI> AddDatabaseSchedule(DatabaseSchedule request, bool isDefaultSchedule);
		Task<DatabaseScheduleAPI> UpdateDatabaseSchedule(DatabaseSchedule request, bool? isDefaultSchedule, Guid id);
		Task DeleteDatabaseSchedule(Guid id);
		/// <summary>
		/// A separate delete exists for PostgreSQL schedules next to the general database delete.
		/// </summary>
		Task DeletePostgeSqlDbSchedule(Guid id);
	}
}
