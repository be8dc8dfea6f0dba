/*
 * Links a task to a schedule. It does so by schedule Guid for a synchronization root or a database
 * backup task, or by schedule name with migration, which returns a long.
 */
using System;
using BaseStructures;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;

namespace CoreStructure.TaskScheduler
{
    public interface IRemoteSchedulesStore
    {
        long SetScheduleForTaskWithMigration(ISynchronizationRoot syncRoot, string scheduleName);

        void SetScheduleForTask(ISynchronizationRoot syncRoot, Guid scheduleGuid);

        /// <summary>
        /// Overload for database backup tasks.
        /// </summary>
        void SetScheduleForTask(IDatabaseBackupTask databaseBackupTask, Guid scheduleGuid);
    }
}
