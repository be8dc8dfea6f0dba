/*
 * Maps single-database backup requests onto BackupTasks records and passes them to
 * IDatabaseBackupService to add, update and remove them, and to add or remove databases excluded
 * from backup. New tasks start from fixed defaults. Updates merge the request with the stored
 * record so that backup-chain state is kept. Removal works in a set order: the remote task
 * definition through RemoteDatabaseTaskActions, then the local record, then any credentials in
 * ICredentialsStore.
 */
using System;
using System.Collections.Generic;
using System.IO;

using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.HighLevelLogic;
using CoreStructure.TransferTasksManagement;
using SynchDb.DomainReposities.BackupConfiguration.DatabaseBackupServices;
using SynchDb.DomainReposities.DatabaseBackup;
using SynchDb.Models;

using NLog;

using System.Threading.Tasks;

namespace HighLevel.Managers
{
    public class DatabaseBackupManager : ISingleDbBackupService
    {
        private readonly IDatabaseBackupService _databaseBackupService;
        private readonly ISynchronizationDatabase _synchronizationDatabase;
        private readonly IMultiDbTaskReadonlyRepository _multiDbTaskRepository;
        private readonly ICredentialsStore _credentialStore;
        private readonly RemoteDatabaseTaskActions _remoteDatabaseTaskDefinitionActions;
        private readonly ILogger _logger;

        public DatabaseBackupManager(ISynchronizationDatabase synchronizationDatabase,
            IDatabaseBackupService databaseBackupService,
            RemoteDatabaseTaskActions remoteDatabaseTaskDefinitionActions,
            ICredentialsStore credentialStore,
            IMultiDbTaskReadonlyRepository multiDbTaskRepository,
            ILogger logger)
        {
            _synchronizationDatabase = synchronizationDatabase;
            _credentialStore = credentialStore;
            _multiDbTaskRepository = multiDbTaskRepository;
            _logger = logger;
            _remoteDatabaseTaskDefinitionActions = remoteDatabaseTaskDefinitionActions;
            _databaseBackupService = databaseBackupService;
        }

        /// <summary>
        /// Waits synchronously on the service call, so a failure inside that task surfaces as an
        /// AggregateException rather than as the original exception.
        /// </summary>
        public IList<IDatabaseBackupTask> GetBackupTasks()
        {
            return _databaseBackupService.GetAllTasks().Result;
        }

        public long? AddBackupTask(SingleDbBackupServiceModel backupRequest)
        {
            try
            {
                // The catch below covers both building the record and saving it; the returned Id
                // comes from the record the service hands back, not the 0 set for insertion.
                var task = CreateTaskForInsertion(backupRequest);
                var addedTask = _databaseBackupService.AddNewTask(task).Result;
                return addedTask.Id;
            }
            catch
            {
                // With no logger injected, the log call is skipped. Either way, the bare throw
                // rethrows the original exception with its stack trace.
                _logger?.Error("{message}{serverName}{databaseName}",
                    "Error while trying to add backup task",
                    backupRequest.ServerName,
                    backupRequest.DatabaseName);
                throw;
            }
        }

        public async Task UpdateBackupTask(SingleDbBackupServiceModel backupRequest)
        {
            // The stored task is found by server and database name, not by remote id, so the
            // request's pair must name an existing record whose fields the merge reads directly.
            BackupTasks taskFromLocalDatabase =
                await _databaseBackupService.GetTaskFromServer(backupRequest.ServerName, backupRequest.DatabaseName);
            var backupTask = CreateBackupFromRequestAndFromLocal(backupRequest, taskFromLocalDatabase);
            // The request's remote id replaces the one the merge copied from the stored record.
            backupTask.BackupInfoIdOnServer = backupRequest.RemoteId;
            await _databaseBackupService.UpdateTaskData(backupTask);
        }

        /// <summary>
        /// Explicit interface implementation, reachable only through an ISingleDbBackupService
        /// reference. An unknown remote id throws BackupTaskNotFoundException before anything
        /// changes.
        /// </summary>
        async Task ISingleDbBackupService.RemoveBackupTask(long backupTaskRemoteId)
        {
            var localTask = await _databaseBackupService.GetBackupTask(backupTaskRemoteId);
            if (localTask == null)
            {
                throw new BackupTaskNotFoundException(backupTaskRemoteId);
            }
            // The server's credentials id is read before the task is removed, because the check
            // below needs it once the lookup may return null.
            var serverCredentialsId = (await _databaseBackupService.GetServerTask(localTask.Server)).CredentialsId;

            // Remote removal comes first; if it throws, the local record and all credentials are
            // left untouched.
            _remoteDatabaseTaskDefinitionActions.RemoveDatabaseBackupTaskRemotely(localTask.BackupInfoIdOnServer);

            await _databaseBackupService.RemoveTask(localTask.Id);
            // Task-level credentials are deleted only when the task had its own credentials id.
            if (localTask.CredentialsId != null)
            {
                _credentialStore.DeleteCredentials(localTask.CredentialsId.Value);
            }
            // Server-level credentials are deleted only when GetServerTask finds nothing for this
            // server after the task is removed; while it still returns a record, they stay.
            if (serverCredentialsId != null && await _databaseBackupService.GetServerTask(localTask.Server) == null)
            {
                _credentialStore.DeleteCredentials(serverCredentialsId.Value);
            }
        }

        /// <summary>
        /// Merges a request with a stored task. Identity, server, database, paths, backup times,
        /// ForceFullBackup, LSNs, the last full backup file id and the multi-db link come from the
        /// stored task. Schedule, authentication type, credentials, compression, encryption and
        /// MaxIncrementalBackups come from the request. IncrementalBackups is not assigned.
        /// </summary>
        public BackupTasks CreateBackupFromRequestAndFromLocal(SingleDbBackupServiceModel backupRequest,
            BackupTasks localTask)
        {
            // Boolean request flags become 1 or 0, so PackagesCompression true stores Compression
            // 1 and Encryption false stores Encrypt 0; Login and Password are always null here.
            return new BackupTasks()
            {
                Id = localTask.Id,
                ScheduleId = backupRequest.LocalScheduleId,
                Server = localTask.Server,
                LoginAuthorization = backupRequest.Authentication.AuthenticationType.ToString(),
                Login = null,
                Password = null,
                DatabaseName = localTask.DatabaseName,
                IbardPath = localTask.IbardPath,
                TempPath = localTask.TempPath,
                Compression = backupRequest.PackagesCompression ? 1 : 0,
                ForceFullBackup = localTask.ForceFullBackup,
                LastBackupTime = localTask.LastBackupTime,
                LastBackupStartTime = localTask.LastBackupStartTime,
                Encrypt = backupRequest.Encryption ? 1 : 0,
                MaxIncrementalBackups = backupRequest.MaxIncrementalBackups,
                UseServerSchedule = "false",
                CredentialsId = (int?)backupRequest.Authentication.CredentialsId,
                BackupInfoIdOnServer = localTask.BackupInfoIdOnServer,
                LastFullBackupFileId = localTask.LastFullBackupFileId,
                LastCheckpointLsn = localTask.LastCheckpointLsn,
                LastLsnForTransactionLogBackup = localTask.LastLsnForTransactionLogBackup,
                CheckpointLsnForDifferentialBackup = localTask.CheckpointLsnForDifferentialBackup,
                MultiDbTaskId = localTask.MultiDbTaskId,
                IsSystemDatabase = localTask.IsSystemDatabase
            };
        }

        /// <summary>
        /// Builds a brand-new task with Id 0 for the service to replace, ForceFullBackup true,
        /// IncrementalBackups 0 and every backup-chain field null, so the task starts with no
        /// earlier backup to build on.
        /// </summary>
        public BackupTasks CreateTaskForInsertion(SingleDbBackupServiceModel backupRequest)
        {
            // GetRandomFileName returns a random 8.3 name such as "k3jd9q2a.x7p"; dropping the dot
            // gives an 11-character name such as "k3jd9q2ax7p", drawn afresh for each new task.
            var tempPath = System.IO.Path.GetRandomFileName().Replace(".", "");
            return new BackupTasks()
            {
                Id = 0,
                Server = backupRequest.ServerName,
                DatabaseName = backupRequest.DatabaseName,
                LoginAuthorization = backupRequest.Authentication.AuthenticationType.ToString(),
                Login = null,
                Password = null,
                ScheduleId = backupRequest.LocalScheduleId,
                IbardPath = "IBARD://",
                TempPath = tempPath,
                Compression = backupRequest.PackagesCompression ? 1 : 0,
                ForceFullBackup = true,
                LastBackupTime = null,
                LastBackupStartTime = null,
                Encrypt = backupRequest.Encryption ? 1 : 0,
                IncrementalBackups = 0,
                MaxIncrementalBackups = backupRequest.MaxIncrementalBackups,
                UseServerSchedule = "false",
                CredentialsId = (int?)backupRequest.Authentication.CredentialsId,
                BackupInfoIdOnServer = backupRequest.RemoteId,
                LastFullBackupFileId = null,
                LastCheckpointLsn = null,
                LastLsnForTransactionLogBackup = null,
                CheckpointLsnForDifferentialBackup = null,
                MultiDbTaskId = backupRequest.MultiDbTaskId,
                IsSystemDatabase = backupRequest.IsSystemDatabase
            };
        }

        public IBackupOccurence GetNewestBackupOccurence(long backupId)
        {
            // Reads from the synchronization database rather than from the backup service used by
            // the other members.
            return _synchronizationDatabase.GetNewestBackupOccurenceByBackupId(backupId);
        }

        public long? GetMultiDbTaskIdByBackupTaskRemoteId(long remoteBackupTaskId)
         => _multiDbTaskRepository.GetMultiDbTaskByBackupTaskRemoteId(remoteBackupTaskId)?.Id;

        public long? AddExcludedDatabase(string databaseName)
        {
            try
            {
                var newExcludedDatabase = new ExcludedFromBackupDatabases()
                {
                    DatabaseName = databaseName
                };
                // Follows the same pattern as AddBackupTask: it waits on the service, returns the
                // assigned Id, and on failure logs and rethrows.
                var addedDatabase = _databaseBackupService.AddNewExcludedFromBackupDatabase(newExcludedDatabase).Result;
                return addedDatabase.Id;
            }
            catch
            {
                _logger?.Error("{message}{serverName}",
                    "Error while trying to add excluded database",
                    databaseName);
                throw;
            }
        }

        public void RemoveExcludedDatabase(long excludedDatabaseId)
        {
            _databaseBackupService.RemoveExcludedFromBackupDatabase(excludedDatabaseId);
        }
    }
}
