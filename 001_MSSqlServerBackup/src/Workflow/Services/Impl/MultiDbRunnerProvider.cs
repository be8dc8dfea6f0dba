/*
 * Keeps the registry of multi-database task runners, indexed two ways: by the multi-db task's
 * local id and by each backup remote id the runner owns. A separate list holds local task ids
 * waiting to run. Register and Unregister update both indexes together under one lock, then set or
 * remove a per-task error limit on the optional network error limiter, keyed by the runner's API
 * id. Adds use AddOrUpdate with an update function that always throws, so an existing key becomes
 * a domain exception instead of being overwritten. The waiting list is independent of the indexes,
 * and nothing here moves ids between them.
 */
using CoreStructure.MultiTaskTransferInformation.Interface;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using CoreStructure.NetworkBackupErrorLimiter;

namespace MSSqlServerBackup.Workflow.Services.Impl
{
    public class MultiDbRunnerProvider : IMultiDbRunnerProvider
    {
        private readonly ILogger _logger;
        private readonly INetworkBackupErrorLimiter _networkBackupErrorLimiter;

        /// <summary>
        /// Several remote ids can point to the same runner, but each id points to exactly one
        /// runner.
        /// </summary>
        private readonly ConcurrentDictionary<long, IMultiDbTaskRunner> _multiDbTaskBySingleBackupRemoteId = new ConcurrentDictionary<long, IMultiDbTaskRunner>();
        private readonly ConcurrentDictionary<long, IMultiDbTaskRunner> _multiDbTaskByMultiDbTaskLocalId = new ConcurrentDictionary<long, IMultiDbTaskRunner>();
        /// <summary>
        /// A plain List touched only under Locker, and it keeps duplicate ids.
        /// </summary>
        private readonly List<long> _localTaskIdsWaitingToRun = new List<long>();
        /// <summary>
        /// Guards changes that span both dictionaries and every access to the waiting list. The
        /// dictionaries are concurrent on their own, which lets
        /// GetMultiDbTaskRunnerByMultiDbTaskLocalId read without this lock.
        /// </summary>
        private readonly object Locker = new object();

        public MultiDbRunnerProvider(ILogger logger, INetworkBackupErrorLimiter networkBackupErrorLimiter)
        {
            _logger = logger;
            _networkBackupErrorLimiter = networkBackupErrorLimiter;
        }

        public void Register(IMultiDbTaskRunner multiDbTaskRunner)
        {
            if (multiDbTaskRunner == null)
                throw new ArgumentNullException(nameof(multiDbTaskRunner));
            lock (Locker)
            {
                _logger.Debug("{message} {multiDbTaskRunnerId}", "started registering database run task in multi db task provider", multiDbTaskRunner.MultiDbTaskApiId);
                try
                {
                    // On a duplicate local id nothing has been added yet, so the registry is
                    // unchanged when the domain exception is raised.
                    _multiDbTaskByMultiDbTaskLocalId.AddOrUpdate(multiDbTaskRunner.MultiDbTaskLocalId, multiDbTaskRunner, ThrowExceptionIfKeyInDict);
                }
                catch (KeyInDictionaryException)
                {
                    throw new MultiDatabaseTaskRunnerAlreadyRegisteredException(multiDbTaskRunner.MultiDbTaskApiId);
                }
                // If a remote id is already taken, the local id entry and the remote ids added
                // before it stay registered. For example, with ids {7, 8} and 8 already owned, 7
                // remains mapped to this runner when BackupAlreadyRegistered(8) is thrown.
                foreach (var id in multiDbTaskRunner.BackupTasksRemotesRemoteIds)
                {
                    try
                    {
                        _multiDbTaskBySingleBackupRemoteId.AddOrUpdate(id, multiDbTaskRunner, ThrowExceptionIfKeyInDict);
                    }
                    catch (KeyInDictionaryException)
                    {
                        throw new BackupAlreadyRegistered(id);
                    }
                }
                _logger.Trace("{message} {multiDbTaskLocalId}", "registerd task runner in multi-db-task runner provider", multiDbTaskRunner.MultiDbTaskLocalId);
            }
            // This runs outside the lock. The limit equals the runner's remote id count, so a
            // runner with 3 backups gets a limit of 3.
            _networkBackupErrorLimiter?.SetErrorsLimitForBackup(multiDbTaskRunner.MultiDbTaskApiId, multiDbTaskRunner.BackupTasksRemotesRemoteIds.Count);
        }

        public void RegisterAdditionalBackupRemoteIds(IMultiDbTaskRunner multiDbTaskRunner,
            IList<long> additionalBackupRemoteIds)
        {
            if (multiDbTaskRunner == null) throw new ArgumentNullException(nameof(multiDbTaskRunner));
            if (additionalBackupRemoteIds == null) throw new ArgumentNullException(nameof(additionalBackupRemoteIds));

            lock (Locker)
            {
                _logger.Info("{message} {multiDbTaskRunnerId} {count}",
                    "Registering additional backup remote ids for multi db task runner",
                    multiDbTaskRunner.MultiDbTaskApiId, additionalBackupRemoteIds.Count);


                foreach (var id in additionalBackupRemoteIds)
                {
                    // The id joins the runner's own list before the index check, so even a
                    // duplicate stays in that list and is counted in the limit set below.
                    multiDbTaskRunner.BackupTasksRemotesRemoteIds.Add(id);
                    try
                    {
                        _multiDbTaskBySingleBackupRemoteId.AddOrUpdate(id, multiDbTaskRunner,
                            ThrowExceptionIfKeyInDict);
                    }
                    catch (KeyInDictionaryException)
                    {
                        throw new BackupAlreadyRegistered(id);
                    }
                }
                _logger.Info("{message} {multiDbTaskRunnerId}", "Registered additional backup remote ids for multi db task runner", multiDbTaskRunner.MultiDbTaskLocalId);
            }

            // The limit is reset to the new total, so a runner with 3 ids that gains 2 gets a
            // limit of 5.
            _networkBackupErrorLimiter?.SetErrorsLimitForBackup(multiDbTaskRunner.MultiDbTaskApiId, multiDbTaskRunner.BackupTasksRemotesRemoteIds.Count);
        }

        public IMultiDbTaskRunner GetMultiDbTaskRunnerByBackupRemoteId(long backupRemoteId)
        {
            lock (Locker)
            {
                try
                {
                    // The indexer throws KeyNotFoundException for a missing id, and this is turned
                    // into the domain exception below.
                    return _multiDbTaskBySingleBackupRemoteId[backupRemoteId];
                }
                catch (KeyNotFoundException)
                {
                    throw new MultiDatabaseRunnerNotFoundBySingleBackupRemoteIdException(backupRemoteId);
                }
            }
        }

        public IMultiDbTaskRunner GetMultiDbTaskRunnerByMultiDbTaskLocalId(long multiDbTaskLocalId)
        {
            // Reads without Locker, so a Register or Unregister running at the same moment may not
            // be visible yet.
            if (_multiDbTaskByMultiDbTaskLocalId.TryGetValue(multiDbTaskLocalId, out var multiDbTaskRunner))
                return multiDbTaskRunner;
            else
                throw new MultiDatabaseRunnerNotFoundByMultiDatabaseTaskLocalIdException(multiDbTaskLocalId);
        }

        public void Unregister(IMultiDbTaskRunner multiDbTaskRunner)
        {
            if (multiDbTaskRunner == null)
                throw new ArgumentNullException(nameof(multiDbTaskRunner));

            lock (Locker)
            {
                // A missing entry only logs a warning, so a second Unregister of the same runner
                // leaves both indexes as they are.
                if (!_multiDbTaskByMultiDbTaskLocalId.TryRemove(multiDbTaskRunner.MultiDbTaskLocalId, out _))
                {
                    _logger.Warn("{message} {MultiDbTaskLocalId}",
                        "database run task not found when trying to remove from internal register",
                        multiDbTaskRunner.MultiDbTaskLocalId);
                }
                else
                {
                    _logger.Info("{message} {multiDbTaskRunnerId}", "unregistering multi db task runner", multiDbTaskRunner?.MultiDbTaskApiId);
                }
                // The ordering affects only the order of log lines, and every id is attempted
                // whether or not earlier ones were found.
                foreach (var backupTaskId in multiDbTaskRunner.BackupTasksRemotesRemoteIds.OrderBy(x => x))
                {
                    if (!_multiDbTaskBySingleBackupRemoteId.TryRemove(backupTaskId, out _))
                    {
                        _logger.Warn("{message} {multiDbTaskRunnerId} {backupTaskId}", "could not find backup remote id in internal register when removing database run task", multiDbTaskRunner.MultiDbTaskApiId, backupTaskId);
                    }
                    else
                    {
                        _logger.Info("{message} {multiDbTaskRunnerId} {backupTaskId}", "unregistering multi db task runner", multiDbTaskRunner?.MultiDbTaskApiId, backupTaskId);
                    }
                }
            }
            // The error limit is removed even when nothing was found in the indexes.
            _networkBackupErrorLimiter?.Remove(multiDbTaskRunner?.MultiDbTaskApiId);
        }

        /// <summary>
        /// Used as the update function of AddOrUpdate, which calls it only when the key already
        /// exists, so the add fails instead of replacing the stored runner.
        /// </summary>
        private static V ThrowExceptionIfKeyInDict<K, V>(K k, V v)
        {
            throw new KeyInDictionaryException();
        }

        public bool IsMultiDbTaskWaitingToRun(long multiDbTaskLocalId)
        {
            lock (Locker)
            {
                // A linear search. Being in the waiting list says nothing about whether the task
                // is registered as running.
                return _localTaskIdsWaitingToRun.Contains(multiDbTaskLocalId);
            }
        }

        public bool IsMultiDbTaskRunningByLocalId(long multiDbTaskLocalId)
        {
            lock (Locker)
            {
                return _multiDbTaskByMultiDbTaskLocalId.ContainsKey(multiDbTaskLocalId);
            }
        }

        /// <summary>
        /// Checks the single-backup remote id index.
        /// </summary>
        public bool IsMultiDbTaskRunningByRemoteId(long backupRemoteId)
        {
            // Taken so that the check cannot observe a Register or Unregister halfway through its
            // loop over remote ids.
            lock (Locker)
            {
                return _multiDbTaskBySingleBackupRemoteId.ContainsKey(backupRemoteId);
            }
        }

        public void AddWaitingTasks(IList<long> localTasksIds)
        {
            lock (Locker)
            {
                foreach (var id in localTasksIds)
                {
                    // Duplicates are kept, so an id added twice needs two releases before
                    // IsMultiDbTaskWaitingToRun returns false.
                    _localTaskIdsWaitingToRun.Add(id);
                }
            }
        }

        public void ReleaseWaitingTasks(IList<long> localTasksIds)
        {
            lock (Locker)
            {
                foreach (var id in localTasksIds)
                {
                    // List.Remove drops only the first match and ignores ids that are not in the
                    // list.
                    _localTaskIdsWaitingToRun.Remove(id);
                }
            }
        }

        /// <summary>
        /// Internal signal between ThrowExceptionIfKeyInDict and the catch blocks. Every shown
        /// AddOrUpdate call catches it and throws a domain exception in its place.
        /// </summary>
        protected class KeyInDictionaryException : Exception
        {
            public KeyInDictionaryException() : base() { }
        }
    }
}
