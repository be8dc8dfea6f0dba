using System;
using BaseStructures;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;

namespace CoreStructure.TaskScheduler
{
    /// <summary>
    /// Assigns remote schedules to backup tasks.
    /// </summary>
    public interface IRemoteSchedulesStore
    {
        /// <summary>
        /// Looks up the schedule by name and returns a numeric id.
        /// </summary>
        long SetScheduleForTaskWithMigration(ISynchronizationRoot syncRoot, string scheduleName);

        void SetScheduleForTask(ISynchronizationRoot syncRoot, Guid scheduleGuid);

        /// <summary>
        /// Overload for database backup tasks, despite the parameter's name.
        /// </summary>
        void SetScheduleForTask(IDatabaseBackupTask syncRoot, Guid scheduleGuid);
    }
}
