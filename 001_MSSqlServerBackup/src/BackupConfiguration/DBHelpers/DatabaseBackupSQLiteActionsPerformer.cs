/*
 * Stores and reads database backup tasks, server backup entries and backup schedules in a local
 * SQLite database. Reads run inside a transaction through PerformTrasactionDatabaseAction, and
 * each row is mapped with DatabaseBackupDBH or ServerBackupDBH. Writes go through
 * PerformSimpleDatabaseAction or PerfromSimpleVoidDatabaseAction, which hand the lambda only a
 * connection. Schedule reads and removal are delegated to a ScheduleActionPerformer built with
 * DBBackupScheduleDBHelper. Removing a task or a schedule takes several separate database actions:
 * a task removal may also delete its server entry, and a schedule removal first moves its tasks to
 * the default schedule id.
 */
namespace MSSqlServerBackup.BackupConfiguration.DBHelpers
{
    using CoreStructure.FunctionalSubsystems.DatabaseBackup;
    using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
    using DatabaseCommon.Schedule;
    using DbCommonTools;
    using Helpers;
    using MSSqlServerBackup.Exceptions;
    using Languages;
    using NLog;
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.Linq;
    public class DatabaseBackupSQLiteActionsPerformer : SQLiteActionPerformerHelper
    {
        /// <summary>
        /// Created in the constructor with the same connection provider as the base class, but it
        /// logs through the logged-user context's logger rather than the logger passed to the
        /// constructor.
        /// </summary>
        private ScheduleActionPerformer<DBBackupScheduleData> ScheduleActionPerformer { get; set; }

        public DatabaseBackupSQLiteActionsPerformer(ISQLiteConnectionProvider connectionProvider,
                                                    ILoggedUserContext loggedUserContext,
                                                    ILogger logger) : base(connectionProvider, logger)
        {
            this.ScheduleActionPerformer = new ScheduleActionPerformer<DBBackupScheduleData>(connectionProvider, new DBBackupScheduleDBHelper(), loggedUserContext.GetLogger());
        }

        public ICollection<DatabaseBackupTask> GetAllTasks()
        {
            return this.GetTasks((command) => DatabaseBackupDBH.PrepareSelectAllCommand(command),
                                 (command) => DatabaseBackupDBH.PerformSelectAllCommand(command));
        }

        /// <summary>
        /// Runs the same select-all query as GetAllTasks but maps rows with ReadSingleBackupTaskV3.
        /// It is written inline because GetTasks always maps rows with ReadSingleBackupTask.
        /// </summary>
        public ICollection<DatabaseBackupTask> GetAllTasksV3()
        {
            return this.PerformTrasactionDatabaseAction((connection, transaction) =>
            {
                var list = new List<DatabaseBackupTask>();
                using (var command = connection.CreateCommand())
                {
                    command.Transaction = transaction;

                    DatabaseBackupDBH.PrepareSelectAllCommand(command);

                    using (var reader = DatabaseBackupDBH.PerformSelectAllCommand(command))
                    {
                        while (reader.Read())
                        {
                            var element = DatabaseBackupDBH.ReadSingleBackupTaskV3(reader);
                            list.Add(element);
                        }
                    }
                }

                return list;
            });
        }

        public ICollection<DatabaseBackupTask> GetAllTasksFromServer(string serverName)
        {
            return this.GetTasks((command) => DatabaseBackupDBH.PrepareSelectByServerNameCommand(command),
                                 (command) => DatabaseBackupDBH.PerformSelectByServerNameCommand(command, serverName));
        }

        public ICollection<ServerBackupTask> GetServerBackuByName(string serverName)
        {
            return this.GetServerTasks(prepareCommandAction: (command) => ServerBackupDBH.PrepareSelectByServerNameCommand(command),
                                       getReaderMethod: (command) => ServerBackupDBH.PerformSelectByServerNameCommand(command, serverName));
        }

        public DatabaseBackupTask GetTaskFromServer(string serverName, string dbName)
        {
            // The cast holds because GetTasks builds a List. If no row matches, the result is
            // null; if several match, the first row in reader order wins.
            var list = (IList<DatabaseBackupTask>)this.GetTasks((command) => DatabaseBackupDBH.PrepareSelectByServerNameAndDBNameCommand(command),
                                     (command) => DatabaseBackupDBH.PerformSelectByServerNameAndDBNameCommand(command, serverName, dbName));

            if (list.Count == 0)
            {
                return null;
            }

            return list[0];
        }

        /// <summary>
        /// Shared read path. The prepare step runs before the reader is opened, and the command is
        /// bound to the action's transaction. Every row is copied into the list before the reader
        /// and command are disposed, so callers get a fully loaded collection; no rows gives an
        /// empty list, not null.
        /// </summary>
        private ICollection<DatabaseBackupTask> GetTasks(
            Action<SQLiteCommand> prepareCommandAction,
            Func<SQLiteCommand, SQLiteDataReader> getReaderMethod)
        {
            return this.PerformTrasactionDatabaseAction((connection, transaction) =>
            {
                var list = new List<DatabaseBackupTask>();
                using (var command = connection.CreateCommand())
                {
                    command.Transaction = transaction;

                    prepareCommandAction(command);

                    using (var reader = getReaderMethod(command))
                    {
                        while (reader.Read())
                        {
                            var element = DatabaseBackupDBH.ReadSingleBackupTask(reader);
                            list.Add(element);
                        }
                    }
                }

                return list;
            });
        }

        /// <summary>
        /// Same flow as GetTasks, but each row is mapped with ServerBackupDBH.ReadSingleServerTask.
        /// </summary>
        private ICollection<ServerBackupTask> GetServerTasks(
            Action<SQLiteCommand> prepareCommandAction,
            Func<SQLiteCommand, SQLiteDataReader> getReaderMethod)
        {
            return this.PerformTrasactionDatabaseAction((connection, transaction) =>
            {
                var list = new List<ServerBackupTask>();
                using (var command = connection.CreateCommand())
                {
                    command.Transaction = transaction;

                    prepareCommandAction(command);

                    using (var reader = getReaderMethod(command))
                    {
                        while (reader.Read())
                        {
                            var element = ServerBackupDBH.ReadSingleServerTask(reader);
                            list.Add(element);
                        }
                    }
                }

                return list;
            });
        }

        /// <summary>
        /// Returns the instance that was passed in, not a row read back from the database.
        /// </summary>
        public DatabaseBackupTask AddNewTask(DatabaseBackupTask task)
        {
            return this.PerformSimpleDatabaseAction((connection) =>
            {
                using (var command = connection.CreateCommand())
                {
                    DatabaseBackupDBH.PrepareInsertCommand(command);
                    DatabaseBackupDBH.PerformInsertCommand(command, task);
                    return task;
                }
            });
        }

        public int UpdateTaskData(DatabaseBackupTask task)
        {
            return this.PerformSimpleDatabaseAction((connection) =>
            {
                using (var command = connection.CreateCommand())
                {
                    DatabaseBackupDBH.PrepareUpdateCommand(command);
                    return DatabaseBackupDBH.PerformUpdateCommand(command, task);
                }
            });
        }

        /// <summary>
        /// Uses a dedicated command, so only the last-backup fields are written and the rest of the
        /// stored task is left as it is.
        /// </summary>
        internal int UpdateLastBackupInfoOnly(DatabaseBackupTask cpTask)
        {
            return this.PerformSimpleDatabaseAction((connection) =>
            {
                using (var command = connection.CreateCommand())
                {
                    DatabaseBackupDBH.PrepareUpdateLastBackupInfoOnlyCommand(command);
                    return DatabaseBackupDBH.PerformUpdateLastBackupInfoOnlyCommand(command, cpTask);
                }
            });
        }

        /// <summary>
        /// The task is deleted by BackupTaskId, but the server check uses the task's Server name.
        /// Example: server A has tasks 1 and 2. Removing task 1 leaves task 2, so the server row
        /// stays; removing task 2 then finds no tasks and deletes the server row. The server check
        /// reads in a new transaction, so it sees the deletion from step 1.
        /// </summary>
        public int RemoveTask(DatabaseBackupTask databaseBackupTask)
        {
            // NOTE: Zakladam, ze to nie moze sie wykonac w tej samej transakcji, bo sa rozne tabele - dlatego wykonuje operacje dyrektnie na bazie

            // 1. Usuwam wlasciwy task z bazy
            int result = this.PerformSimpleDatabaseAction((connection) =>
            {
                using (var command = connection.CreateCommand())
                {
                    DatabaseBackupDBH.PrepareDeleteCommand(command);
                    return DatabaseBackupDBH.PerformDeleteCommand(command, databaseBackupTask.BackupTaskId);
                }
            }
            );

            // 2. Sprawdzam czy serwer nadal wystepuje w tasku z dbbackupami
            // NOTE: uzywam standardowe metody - bo na nowo otwieram transakcje takze dane z przed chwili musza byc zapisane

            if (GetAllTasksFromServer(databaseBackupTask.Server).Any() == false)
            {
                // 3. Jezeli klucz nie wystepuje - usuwam wpis o serwerze


                this.PerfromSimpleVoidDatabaseAction((connection) =>
                {
                    using (var command = connection.CreateCommand())
                    {
                        ServerBackupDBH.PrepareDeleteCommand(command);
                        ServerBackupDBH.PerformDeleteCommand(command, databaseBackupTask.Server);
                    }
                });
            }


            // Only the task-delete result is returned; the server-row deletion does not change it.
            return result;
        }

        #region DbBackupSchedule

        public ProfiledItemsCollection<DBBackupScheduleData> GetAllSchedules()
        {
            return this.ScheduleActionPerformer.GetAllSchedules();
        }

        /// <summary>
        /// Every task whose schedule id equals oldScheduleId is repointed to newScheduleId in a
        /// single update.
        /// </summary>
        internal void ChangeScheduleIdForAllTasks(long oldScheduleId, long newScheduleId)
        {
            this.PerfromSimpleVoidDatabaseAction((connection) =>
            {
                using (var command = connection.CreateCommand())
                {
                    DatabaseBackupDBH.PrepareUpdateScheduleIdForAllCommand(command);
                    DatabaseBackupDBH.PerformUpdateScheduleIdForAllCommand(command, oldScheduleId, newScheduleId);
                }
            });
        }

        /// <summary>
        /// Tasks are moved to the default schedule before the schedule is removed, so none are left
        /// pointing at a deleted schedule id. The two steps are separate actions: if the removal
        /// fails, the tasks have already been moved.
        /// </summary>
        internal void RemoveSchedule(DBBackupScheduleData schedule)
        {
            ChangeScheduleIdForAllTasks(schedule.ProfileId, DBBackupScheduleData.DefaultId);
            this.ScheduleActionPerformer.RemoveSchedule(schedule.ProfileId);
        }
        #endregion

        #region Task things

        /// <summary>
        /// Rows are matched by remote path, database name and server, not by task id. Every stored
        /// task sharing those three values gets the new compression flag.
        /// </summary>
        internal void UpdateCompression(IDatabaseBackupTask task, bool compression)
        {
            this.PerfromSimpleVoidDatabaseAction((connection) =>
            {
                using (var command = connection.CreateCommand())
                {
                    DatabaseBackupDBH.PrepareUpdateCompressionByRemotePathCommand(command);
                    DatabaseBackupDBH.PerformUpdateCompressionByRemotePathCommand(command, task.TargetRemotePath, task.DatabaseName, task.Server, compression);
                }
            });
        }

        /// <summary>
        /// Unlike the overload taking a server and database name, this one throws
        /// ElementNotFoundException when nothing matches instead of returning null. The message is
        /// formatted with the id and an empty second argument.
        /// </summary>
        internal IDatabaseBackupTask GetTaskFromServer(long idOnServer)
        {
            var list = (IList<DatabaseBackupTask>)this.GetTasks((command) => DatabaseBackupDBH.PrepareSelectByIdOnServerCommand(command),
                                     (command) => DatabaseBackupDBH.PerformSelectByIdOnServerCommand(command, idOnServer));

            if (list.Count == 0)
            {
                throw new ElementNotFoundException(string.Format(Resource.SQL_TaskNotFound, idOnServer, string.Empty));
            }

            return list[0];
        }

        /// <summary>
        /// Matches rows the same way as UpdateCompression, by remote path, database name and
        /// server, and writes the encryption flag to all of them.
        /// </summary>
        internal void UpdateEncryption(IDatabaseBackupTask task, bool encryption)
        {
            this.PerfromSimpleVoidDatabaseAction((connection) =>
            {
                using (var command = connection.CreateCommand())
                {
                    DatabaseBackupDBH.PrepareUpdateEncryptionByRemotePathCommand(command);
                    DatabaseBackupDBH.PerformUpdateEncryptionByRemotePathCommand(command, task.TargetRemotePath, task.DatabaseName, task.Server, encryption);
                }
            });
        }

        /// <summary>
        /// Keyed by server name. If an entry already exists, the stored entry is returned and the
        /// other fields of backupTask are ignored. Otherwise backupTask is inserted and the same
        /// instance is returned. The lookup and the insert run as separate database actions.
        /// </summary>
        internal IDatabaseServerTask AddNewServerTask(ServerBackupTask backupTask)
        {
            var list = this.GetServerBackuByName(backupTask.Server);
            if (list.Count > 0)
            {
                return list.First();
            }

            return this.PerformSimpleDatabaseAction((connection) =>
            {
                using (var command = connection.CreateCommand())
                {
                    ServerBackupDBH.PrepareInsertCommand(command);
                    ServerBackupDBH.PerformInsertCommand(command, backupTask);
                    return backupTask;
                }
            });
        }

        /// <summary>
        /// The update command receives the whole ServerBackupTask, so the row to change is chosen
        /// by the update helper from its fields.
        /// </summary>
        internal void UpdateServerBackupTask(ServerBackupTask task)
        {
            this.PerfromSimpleVoidDatabaseAction((connection) =>
            {
                using (var command = connection.CreateCommand())
                {
                    ServerBackupDBH.PrepareUpdateCommand(command);
                    ServerBackupDBH.PerformUpdateCommand(command, task);
                }
            });
        }

        /// <summary>
        /// Reuses GetServerTasks with the select-all-servers command; with no servers stored, the
        /// result is an empty collection.
        /// </summary>
        internal ICollection<ServerBackupTask> GetAllServerBackups()
        {
            return this.GetServerTasks((command) => ServerBackupDBH.PrepareSelectAllServersCommand(command),
                                       (command) => ServerBackupDBH.PerformSelectAllServersCommand(command));
        }


        #endregion
    }
}
