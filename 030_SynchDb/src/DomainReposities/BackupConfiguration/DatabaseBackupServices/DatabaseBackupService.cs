/*
 * Serves backup task configuration to callers and holds a lock from the shared lock manager for
 * each repository call. Reads enter a read lock and changes enter a write lock, keyed on the
 * BackupTask table, or on ExcludedFromBackupDatabases for exclusion entries. Stored BackupTasks
 * rows are converted to and from the engine's IDatabaseBackupTask model through BackupTasksMapper.
 * Each lock is disposed by its using block only after the awaited repository call finishes, so the
 * lock covers the whole asynchronous operation. The update that takes an engine model reads the
 * stored row before writing, so columns the model lacks keep their stored values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using SynchDb.DomainReposities.BackupConfiguration.DatabaseBackupRepositories;
using SynchDb.DomainReposities.BackupConfiguration.Mappers;
using SynchDb.DomainReposities.Locking;
using SynchDb.Models;
using Helpers;

namespace SynchDb.DomainReposities.BackupConfiguration.DatabaseBackupServices
{
    public class DatabaseBackupService : IDatabaseBackupService
    {
        private readonly IDatabaseBackupRepository _backupRepository;
        private readonly IDbAccessLockManager _lockManager;
        /// <summary>
        /// Created in the constructor rather than injected. The mapper has no fields, so one
        /// instance serves every call.
        /// </summary>
        private readonly BackupTasksMapper _mapper;

        public DatabaseBackupService(IDatabaseBackupRepository backupRepository, IDbAccessLockManager lockManager)
        {
            _backupRepository = backupRepository;
            _lockManager = lockManager;
            _mapper = new BackupTasksMapper();
        }
        
        public async Task<List<IDatabaseBackupTask>> GetAllTasks()
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.BackupTask)))
            {
                // Every stored row is mapped to the concrete engine task. TransformCollection then
                // converts the list to the interface element type, and the result is cast to List.
                // An empty table yields an empty list.
                var backupTasks = await _backupRepository.GetAllTasks();
                var databaseBackupTasks = new List<MSSqlServerBackup.BackupConfiguration.DatabaseBackupTask>();
            
                foreach (var backupTask in backupTasks)
                {
                    var databaseBackupTask = _mapper.MapToDatabaseBackupTask(backupTask);
                    databaseBackupTasks.Add(databaseBackupTask);
                }
            
                return (List<IDatabaseBackupTask>)databaseBackupTasks
                    .TransformCollection<IDatabaseBackupTask, MSSqlServerBackup.BackupConfiguration.DatabaseBackupTask>();
            }
        }
        
        public async Task<BackupTasks> GetTaskFromServer(string serverName, string dbName)
            {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.BackupTask)))
            {
                return await _backupRepository.GetTaskFromServer(serverName, dbName);
            }
        }
        
        public async Task<BackupTasks> GetTaskFromServer(long idOnServer)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.BackupTask)))
            {
                return await _backupRepository.GetTaskFromServer(idOnServer);
            }
        }
        
        /// <summary>
        /// Returns the stored row as is, without mapping. GetDatabaseBackupTask below returns the
        /// engine model instead.
        /// </summary>
        public async Task<BackupTasks> GetBackupTask(long backupRemoteId)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.BackupTask)))
            {
                return await _backupRepository.GetTask(backupRemoteId);
            }
        }

        public async Task<IDatabaseBackupTask> GetDatabaseBackupTask(long backupRemoteId)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.BackupTask)))
            {
                var backupTask = await _backupRepository.GetTask(backupRemoteId);
                // The mapper dereferences its argument, so a missing task is answered with null
                // here instead of being passed on.
                if (backupTask == null)
                {
                    return null;
                }
                
                return _mapper.MapToDatabaseBackupTask(backupTask);
            }
        }

        public async Task<BackupTasks> AddNewTask(BackupTasks backupTask)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.BackupTask)))
            {
                return await _backupRepository.AddNewTask(backupTask);
            }
        }

        public async Task<ExcludedFromBackupDatabases> AddNewExcludedFromBackupDatabase(ExcludedFromBackupDatabases excludedFromBackupDatabases)
        {
            // Exclusion entries take the write lock on ExcludedFromBackupDatabases rather than
            // BackupTask.
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.ExcludedFromBackupDatabases)))
            {
                return await _backupRepository.AddNewExcludedDatabase(excludedFromBackupDatabases);
            }
        }

        public async Task RemoveExcludedFromBackupDatabase(long excludedFromBackupDatabaseId)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.ExcludedFromBackupDatabases)))
            {
                await _backupRepository.RemoveExcludedDatabase(excludedFromBackupDatabaseId);
            }
        }

        public async Task UpdateTaskData(BackupTasks backupTask)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.BackupTask)))
            {
                await _backupRepository.UpdateTaskData(backupTask);
            }
        }

        /// <summary>
        /// The engine model holds no LastFullBackupFileId nor UseServerSchedule, so the stored
        /// values of those columns are kept in place of the mapper's null and "false".
        /// </summary>
        public async Task UpdateTaskData(IDatabaseBackupTask databaseBackupTask)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.BackupTask)))
            {
                BackupTasks backupTask = _mapper.MapToBackupTasks(databaseBackupTask);
                // Every stored task is loaded, and the one whose Id equals the mapped BackupTaskId
                // is picked. First throws InvalidOperationException when no row matches, so this
                // overload only updates an existing task. Reading and writing under one write lock
                // stops another writer from changing the two preserved columns in between.
                var storedTask = (await _backupRepository.GetAllTasks()).First(t => t.Id == backupTask.Id);
                backupTask.LastFullBackupFileId = storedTask.LastFullBackupFileId;
                backupTask.UseServerSchedule = storedTask.UseServerSchedule;
                await _backupRepository.UpdateTaskData(backupTask);
            }
        }

        public async Task RemoveTask(long backupTaskId)
        {
            using (_lockManager.EnterWriteLock(new LockOptions(TableType.BackupTask)))
            {
                await _backupRepository.RemoveTask(backupTaskId);
            }
        }
        
        public async Task<BackupTasks> GetServerTask(string serverName)
        {
            using (_lockManager.EnterReadLock(new LockOptions(TableType.BackupTask)))
            {
                var backupTasks = await _backupRepository.GetServerTasks(serverName);
                // Only the first task returned for the server is given. First throws when the
                // server has none.
                return backupTasks.First();
            }
        }
    }
}
