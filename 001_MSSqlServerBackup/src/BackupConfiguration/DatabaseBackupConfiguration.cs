/*
 * Keeps database-level and server-level backup task records in a SQLite-backed actions performer,
 * sending each write through a per-instance slim lockable database while reads call the performer
 * directly without that lock. Most writes wrap the incoming interface object in a new concrete
 * task before passing it on. Adding a database task first makes sure a server task exists for its
 * server name, copying SQL Server credentials into this instance's own credentials store. Schedule
 * listing and removal are not supported and throw. Dispose releases the actions performer.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions;
using DatabaseCommon;
using DbCommonTools;
using Helpers;
using MSSqlServerBackup.BackupConfiguration.DBHelpers;
using SynchDb;
using RsyncCommunication.Exceptions;

#endregion Usings

namespace MSSqlServerBackup.BackupConfiguration
{
    public class DatabaseBackupConfiguration : IDatabaseBackupConfiguration, IDisposable
    {
        /// <summary>
        /// Created in the constructor and released by Dispose, so this instance owns its lifetime.
        /// </summary>
        private DatabaseBackupSQLiteActionsPerformer ActionsPerformer { get; set; }
        private readonly SlimLockableDatabase _lockableDatabase;

        private readonly ICredentialsStore _credentialsStore;
        private readonly IEntityActionsPerformer _entityActionsPerformer;

        public DatabaseBackupConfiguration(ISQLiteConnectionProvider connectionProvider, ICredentialsStore credentialsStore, IEntityActionsPerformer entityActionsPerformer, ILoggedUserContext userContext)
        {
            // A new lock object per instance, so only writes made through this same instance are
            // serialised against each other.
            _lockableDatabase = new SlimLockableDatabase();

            ActionsPerformer = new DatabaseBackupSQLiteActionsPerformer(connectionProvider, userContext, userContext.GetLogger());

            _credentialsStore = credentialsStore;
            _entityActionsPerformer = entityActionsPerformer;
        }

        public void Dispose()
        {
            ActionsPerformer.Dispose();
        }

        /// <summary>
        /// The credentialsStore parameter is where existing credentials are read from; the
        /// _credentialsStore field is where the copy is saved. The database task is added whether
        /// or not a server task had to be created first.
        /// </summary>
        public IDatabaseBackupTask AddNewTask(IDatabaseBackupTask backupTask, ICredentialsStore credentialsStore)
        {
            if (GetServerTask(backupTask.Server) == null)
            {
                // Stays null unless the task uses SQL Server authentication, and is then passed on
                // as the new server task's credentialsId.
                var newCredsftpID = new Nullable<long>();
                if (backupTask.AuthenticationType == AuthenticationType.SqlServer)
                {
                    // CredentialsId.Value throws InvalidOperationException when CredentialsId has
                    // no value, and the cast throws InvalidCastException if the stored credentials
                    // are not OrdinaryCredentials.
                    var cred = (OrdinaryCredentials)credentialsStore.TryFindCredentials((int)backupTask.CredentialsId.Value);

                    // A fresh copy is saved so the server task refers to an id in this instance's
                    // store rather than the caller's.
                    var newCreds = new OrdinaryCredentials(cred.User, cred.Password);
                    newCredsftpID = this._credentialsStore.SaveCredential(newCreds);
                }

                // ScheduleId.Value requires the database task to have a schedule. Encryption and
                // auto-add are off, the update schedule is the default one, the filter is the
                // default profile, and at most one backup is kept on the server.
                var newServer = new ServerBackupTask(
                    id: 0,
                    serverName: backupTask.Server,
                    authenticationType:  backupTask.AuthenticationType,
                    login: backupTask.Login,
                    password: backupTask.Password,
                    scheduleId: backupTask.ScheduleId.Value,
                    targetPathOnIBard: backupTask.TargetRemotePath,
                    maxIncrementalBackupsAmount: backupTask.MaxIncrementalBackupsAmount,
                    compression: backupTask.Compression,
                    encryption: false,
                    autoAddDatabases: false,
                    updateScheduleId: DBBackupScheduleData.DefaultId,
                    updateFilterId: _entityActionsPerformer.GetAllFilters().GetDefault().ProfileId,
                    maxBackups: 1,
                    credentialsId: newCredsftpID);

                AddServerBackup(newServer);
            }

            // This write takes the lock separately from the server-task write above, so the two
            // inserts are not one atomic step.
            return _lockableDatabase.PerformDBWriteOperation<DatabaseBackupTask>(null, 
                () =>
                {
                    var task = new DatabaseBackupTask(backupTask);
                    return ActionsPerformer.AddNewTask(task);
                });
        }

        public IDatabaseServerTask AddServerBackup(IDatabaseServerTask backupTask)
        {
            return _lockableDatabase.PerformDBWriteOperation<IDatabaseServerTask>(null,
                () =>
                {
                    return ActionsPerformer.AddNewServerTask(new ServerBackupTask(backupTask));
                });
        }

        public List<IDatabaseBackupTask> GetAllTasks()
        {
            // The 'as' conversion yields the performer's tasks typed as IDatabaseBackupTask.
            return (from t in ActionsPerformer.GetAllTasks()
                    select t as IDatabaseBackupTask).ToList();
        }

        public IDatabaseBackupTask GetTaskFromServer(string servName, string dbName)
        {
            return ActionsPerformer.GetTaskFromServer(servName, dbName);
        }

        public IDatabaseBackupTask GetTaskFromServer(long idOnServer)
        {
            return ActionsPerformer.GetTaskFromServer(idOnServer);
        }

        public ICollection<IDatabaseBackupTask> GetAllTasksFromServer(string serverName)
        {
            return ActionsPerformer.GetAllTasksFromServer(serverName).TransformCollection<IDatabaseBackupTask, DatabaseBackupTask>();
        }

        public void UpdateTaskData(IDatabaseBackupTask task)
        {
            _lockableDatabase.PerformDBWriteOperation(null,
                () =>
                {
                    DatabaseBackupTask newTask = new DatabaseBackupTask(task);
                    ActionsPerformer.UpdateTaskData(newTask);
                });
        }

        /// <summary>
        /// A missing record surfaces to callers as DatabaseBackupInfoNotFoundException, with the
        /// original exception wrapped inside it.
        /// </summary>
        public void RemoveTask(IDatabaseBackupTask task)
        {
            try
            {
                _lockableDatabase.PerformDBWriteOperation(null,
                    () =>
                    {
                        ActionsPerformer.RemoveTask(new DatabaseBackupTask(task));
                    });
            }
            catch (ElementNotFoundException noElementEx)
            {
                throw new DatabaseBackupInfoNotFoundException(noElementEx);
            }
        }

        public void UpdateLastBackupInfoOnly(IDatabaseBackupTask task)
        {
            _lockableDatabase.PerformDBWriteOperation(null,
                () =>
                {
                    DatabaseBackupTask newTask = new DatabaseBackupTask(task);
                    ActionsPerformer.UpdateLastBackupInfoOnly(newTask);
                });
        }

        public ProfiledItemsCollection<DBBackupScheduleData> GetAllSchedules()
        {
            throw new NotSupportedException();
        }

        public void RemoveSchedule(DBBackupScheduleData schedule)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Lets callers hold the same write lock that the methods here use, for example across
        /// several calls; lockImmediately is passed through unchanged.
        /// </summary>
        public IDatabaseLock GetDatabaseWriteLock(bool lockImmediately)
        {
            return _lockableDatabase.GetDatabaseWriteLock(lockImmediately);
        }

        public void SetCompression(IDatabaseBackupTask task, bool compression)
        {
            _lockableDatabase.PerformDBWriteOperation(null,
                () =>
                {
                    ActionsPerformer.UpdateCompression(task, compression);
                });
        }

        public void SetEncryption(IDatabaseBackupTask task, bool encryption)
        {
            _lockableDatabase.PerformDBWriteOperation(null,
                () =>
                {
                    ActionsPerformer.UpdateEncryption(task, encryption);
                });
        }

        public void UpdateServerBackupTask(IDatabaseServerTask task)
        {
            _lockableDatabase.PerformDBWriteOperation(null,
                () =>
                {
                    // The 'as' cast gives null when the task is not a ServerBackupTask, and that
                    // null is what the performer then receives.
                    ActionsPerformer.UpdateServerBackupTask(task as ServerBackupTask);
                });
        }

        /// <summary>
        /// If several server tasks share the name, the first one returned wins; with no match the
        /// result is null, which AddNewTask reads as "no server task yet".
        /// </summary>
        public IDatabaseServerTask GetServerTask(string serverName)
        {
            var resultSubtasks = ActionsPerformer.GetServerBackuByName(serverName);

            if (resultSubtasks.Count > 0)
            {
                return resultSubtasks.First();
            }

            return null;
        }

        public ICollection<IDatabaseServerTask> GetAllServerTasks()
        {
            return ActionsPerformer.GetAllServerBackups().Select(x => x as IDatabaseServerTask).ToList();
        }

        /// <summary>
        /// Linear scan over every task, returning the first DatabaseBackupTask whose RemoteId
        /// equals backupRemoteId, or null when none matches.
        /// </summary>
        public DatabaseBackupTask GetTask(long backupRemoteId)
        {
            foreach (IDatabaseBackupTask t in GetAllTasks())
            {
                if (t is DatabaseBackupTask)
                {
                    DatabaseBackupTask dbBackup = t as DatabaseBackupTask;
                    if (dbBackup.RemoteId == backupRemoteId)
                    {
                        return dbBackup;
                    }
                }
            }
            return null;
        }
    }
}
