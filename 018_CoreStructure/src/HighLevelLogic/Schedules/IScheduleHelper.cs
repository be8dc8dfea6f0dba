/*
 * Contract for storing schedules, attaching them to synchronization roots and backup tasks, and
 * wrapping a primary call with a fallback keyed by schedule id.
 */
using BaseStructures;
using CoreStructure.TaskScheduler;
using System;
using System.Threading.Tasks;
using CoreStructure.ApiContracts;
using CoreStructure.HighLevelLogic.TasksHelpers;
using S = Schedules;
using CoreStructure.RemoteCommunication;
using Schedules.Enums;

namespace CoreStructure.HighLevelLogic.Schedules
{
	public interface IScheduleHelper
	{
		void Persist(Schedule schedule);
		void SetScheduleForTask(ISynchronizationRoot root, long scheduleId);
		Task SetScheduleForBackupTask(long BackupInfoIdOnServer, long backupTasksId, long scheduleId);
		/// <summary>
		/// fallbackMethod receives a nullable Guid, so it must cope with a null schedule id. Both
		/// delegates return Task&lt;T&gt;, matching the wrapper's own result.
		/// </summary>
		Task<T> RecreateScheduleIfDeleted<T>(Func<Task<T>> primaryMethod, Guid scheduleId, S.Enums.ScheduleType scheduleType, Func<Guid?, Task<T>> fallbackMethod);
	}
}
