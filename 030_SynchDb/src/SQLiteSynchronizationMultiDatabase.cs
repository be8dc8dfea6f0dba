/*
 * Serializes access to multi-database backup task storage by wrapping each IEntityActionsPerformer
 * call in one ReaderWriterLockSlim per instance. Queries take the shared read lock, while inserts,
 * updates and deletes take the exclusive write lock. Assigning databases and renaming fetch,
 * change and save a task under one write lock, so no other call through this instance interleaves
 * between read and save. Activation changes use an upgradeable read lock and upgrade to write only
 * for the save.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using Helpers;
using NLog;
using Schedules;
using SynchDb.MultiDatabaseBackup.Impl;
using SynchDb.Models;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace SynchDb
{
    public class SQLiteSynchronizationMultiDatabase : SynchDb.MultiDatabaseBackup.Impl.IMultiDatabaseBackupCRUD
    {
        private readonly IEntityActionsPerformer _actionsPerformer;
        private readonly ILogger _logger;
        /// <summary>
        /// The lock uses the default no-recursion policy. A thread that already holds it and calls
        /// another locking method here gets a LockRecursionException. It only orders calls made
        /// through this same instance.
        /// </summary>
        private readonly System.Threading.ReaderWriterLockSlim _rwLock = new System.Threading.ReaderWriterLockSlim(); 
        public SQLiteSynchronizationMultiDatabase(IEntityActionsPerformer actionsPerformer, ILogger logger)
        {
            _actionsPerformer = actionsPerformer;
            _logger = logger;
        }

        public MultiDbTask InsertNewMultiDbTask(MultiDbTaskCRUDModel model)
        {
            _rwLock.EnterWriteLock();
            try
            {
                return _actionsPerformer.InsertMultiDbTask(model);


            }
            finally
            {
                _rwLock.ExitWriteLock();
            }
        }

        public void AssingDatabasesToMultiDbTas(long localMultiDbTaskId, List<long> localBackupTasksIds)
        {
            _rwLock.EnterWriteLock();
            try
            {
                // All local tasks are loaded and filtered in memory; requested ids with no
                // matching task are simply dropped.
                var databases = _actionsPerformer.GetAllLocalTasks()
                    .Where(x => localBackupTasksIds.Contains(x.Id))
                    .ToList();

                var multiDbTask = _actionsPerformer.GetMultiDbTaskByLocalId(localMultiDbTaskId);

                var existingDbIds = databases.Select(x => x.Id).ToImmutableList();
                // The count check uses the requested list, duplicates included. Example:
                // requesting 1, 2, 5 with task 5 missing gives 2 matches against 3 ids, so 5 is
                // logged. Requesting 1, 1 gives 1 match against 2 ids and logs an empty set.
                if (existingDbIds.Count() != localBackupTasksIds.Count())
                {
                    var backupIdsWhichWereNotFound = localBackupTasksIds.Except(existingDbIds);
                    _logger.Warn("{message} {backupIdsWhichWereNotFound}", "backup tasks not found", backupIdsWhichWereNotFound);
                }

                // The list replaces the whole assignment, so tasks not in the request are no
                // longer attached.
                multiDbTask.BackupTasks = databases;

                _actionsPerformer.UpdateMultiDbTask(multiDbTask);
            }
            finally
            {
                _rwLock.ExitWriteLock();
            }
        }

        public void UpdateMultiDbTaskName(long multiDbTaskLocalId, string newName, List<long> backupTaskLocalIds)
        {
            _rwLock.EnterWriteLock();
            try
            {
                var multiDbTask = _actionsPerformer.GetMultiDbTaskByLocalId(multiDbTaskLocalId);

                multiDbTask.Name = newName;

                // Renaming also resets the attached tasks to exactly those found for the given
                // ids. Unknown ids are dropped here without any warning.
                var databases = _actionsPerformer.GetAllLocalTasks()
                    .Where(x => backupTaskLocalIds.Contains(x.Id))
                    .ToList();
                multiDbTask.BackupTasks = databases;

                _actionsPerformer.UpdateMultiDbTask(multiDbTask);
            }
            finally
            {
                _rwLock.ExitWriteLock();
            }
        }

        public void SetActivationState(long multiDatabaseBackupLocalId, bool newActivationState)
        {
            // Only one thread can hold the upgradeable lock, so the task cannot change between
            // this read and the save. Plain readers can still run during the fetch.
            _rwLock.EnterUpgradeableReadLock();
            try
            {
                var multiDbTask = _actionsPerformer.GetMultiDbTaskByLocalId(multiDatabaseBackupLocalId);
                // This change affects only the in-memory object until UpdateMultiDbTask runs under
                // the write lock below.
                multiDbTask.Active = newActivationState;
                // Upgrading waits until current readers leave before the update is written.
                _rwLock.EnterWriteLock();
                try
                {
                    _actionsPerformer.UpdateMultiDbTask(multiDbTask);
                }
                finally
                {
                    _rwLock.ExitWriteLock();
                }
            }
            finally
            {
                _rwLock.ExitUpgradeableReadLock();
            }

        }

        public void DeleteMultiDbTask(long multiDbTaskLocald)
        {
            _rwLock.EnterWriteLock();
            try
            {
                _actionsPerformer.DeleteMultiDbTask(multiDbTaskLocald);
            }
            finally
            {
                _rwLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Several readers can run this at once; any writer waits for them to finish.
        /// </summary>
        public IList<MultiDbTask> GetAllTasksForSchedule(long scheduleId)
        {
            _rwLock.EnterReadLock();
            try
            {
                return _actionsPerformer.GetMultiDbTaskForScheduleId(scheduleId);
            }
            finally
            {
                _rwLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Runs the given delegate under the write lock. The delegate must not call this class's
        /// locking methods, because recursion is not allowed.
        /// </summary>
        private void PerformDBWriteOperation(IDatabaseLock dbKey, DatabaseCommon.LockableDatabase.WriteMethod method)
        {
            _rwLock.EnterWriteLock();
            try
            {
                method();
            }
            finally
            {
                _rwLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Adding an occurrence is a write, so it waits for all readers and other writers of this
        /// instance.
        /// </summary>
        public MultiDbTaskOccurrenceIdentity InsertMultiDbTaskOcurrence(MultiDbTask multiDbTask)
        {
            _rwLock.EnterWriteLock();
            try
            {
                return _actionsPerformer.AddMultiDbTaskOcurrence(multiDbTask);
            }
            finally
            {
                _rwLock.ExitWriteLock();
            }
        }

        public long GetLocalIdByApiId(Guid apiId)
        {
            _rwLock.EnterReadLock();
            try
            {
                return _actionsPerformer.GetLocalIdByApiId(apiId);
            }
            finally
            {
                _rwLock.ExitReadLock();
            }
        }

        /// <summary>
        /// The optional filter list, null by default, is passed through unchanged to the performer.
        /// </summary>
        public IList<MultiDbTask> GetMultiDbTasks (IList<long> filteredTasks = null)
        {
            _rwLock.EnterReadLock();
            try
            {
                return _actionsPerformer.GetAllMultiDbTasks (filteredTasks);
            }
            finally
            {
                _rwLock.ExitReadLock();
            }
        }
    }
}
