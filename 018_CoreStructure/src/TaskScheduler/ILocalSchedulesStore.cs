/*
 * Extends ISchedulesStore's Persist with local lookups of triggers, schedules, descriptors and
 * next run times, and with deletion by object or by id, cleanup, migration, and logging of Windows
 * tasks.
 */
using System;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;

namespace CoreStructure.TaskScheduler
{
    public interface ILocalSchedulesStore : ISchedulesStore
    {
        Trigger GetTrigger(long triggerId);

        IScheduleDescriptor[] GetSchedulesDescriptors();

        Schedule GetSchedule(long scheduleId);

        void Delete(Schedule schedule);

        void Cleanup();

        void DeleteById(long id);

        /// <summary>
        /// Three overloads attach a schedule by id to a synchronization root, a database backup
        /// task or a database server task.
        /// </summary>
        void SetScheduleForTask(BaseStructures.ISynchronizationRoot syncRoot, long scheduleId);

        void SetScheduleForTask(IDatabaseBackupTask syncRoot, long scheduleId);

        void SetScheduleForTask(IDatabaseServerTask syncRoot, long scheduleId);

        void Migrate();

        void ListWindowsTaskToLog();

        DateTime GetNextRunTime(long scheduleId);
    }
}
