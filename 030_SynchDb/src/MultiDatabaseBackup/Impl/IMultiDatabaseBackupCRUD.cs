using SynchDb.Models;
using System;
using System.Collections.Generic;

namespace SynchDb.MultiDatabaseBackup.Impl
{
    /// <summary>
    /// Storage operations for tasks that back up several databases as one unit.
    /// </summary>
    public interface IMultiDatabaseBackupCRUD
    {
        /// <summary>
        /// Creates the task from the input model and returns it as stored.
        /// </summary>
        MultiDbTask InsertNewMultiDbTask(MultiDbTaskCRUDModel model);

        /// <summary>
        /// Assigns new databases to already existing multidb task
        /// </summary>
        void AssingDatabasesToMultiDbTas(long localMultiDbTaskId, List<long> localBackupTasksIds);

        /// <summary>
        /// Updates name of existing multidb task
        /// </summary>
        void UpdateMultiDbTaskName(long multiDbTaskLocalId, string newName, List<long> backupTaskLocalIds);

        /// <summary>
        /// Sets activation state for multidb task
        /// </summary>
        void SetActivationState(long multiDatabaseBackupLocalId, bool newActivationState);

        /// <summary>
        /// Deletes a multi db backup task by given ID
        /// </summary>
        void DeleteMultiDbTask(long multiDbTaskLocald);

        /// <summary>
        /// Get all multidb tasks scheduled for given schedule id
        /// </summary>
        IList<MultiDbTask> GetAllTasksForSchedule(long scheduleId);

        /// <summary>
        /// Inserts MultidbTask occurrence
        /// </summary>
        MultiDbTaskOccurrenceIdentity InsertMultiDbTaskOcurrence(MultiDbTask multiDbTask);

        /// <summary>
        /// Translates the external Guid of a task into its local id.
        /// </summary>
        long GetLocalIdByApiId(Guid apiId);

        /// <summary>
        /// Returns only the tasks whose ids appear in the given list.
        /// </summary>
        IList<MultiDbTask> GetMultiDbTasks(IList<long> multiDbTaskIds);
    }
}
