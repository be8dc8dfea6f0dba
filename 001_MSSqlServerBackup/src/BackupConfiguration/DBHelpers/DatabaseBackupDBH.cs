/*
 * Maps backup task objects to rows of the SQLite BackupTasks table and back. A static map from the
 * DatabaseBackupAttribute enum to column names and DbTypes is filled once in the static
 * constructor, and every method uses it to name columns and parameters. Most operations come in
 * pairs. A Prepare method builds the SQL text and parameters on a SQLiteCommand, and the matching
 * Perform method fills the values from its arguments and executes it, so one prepared command can
 * serve many calls. Readers returned by the select methods are turned into tasks by
 * ReadSingleBackupTask or its V3 variant.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using DatabaseCommon;
using DbCommonTools.CommandBuilders;
using GarraNia.Paths;

namespace MSSqlServerBackup.BackupConfiguration.DBHelpers
{
    /// <summary>
    /// Contains helper methods for database backup task
    /// </summary>
    public static class DatabaseBackupDBH
    {
        /// <summary>
        /// Logical fields of a stored task; each value is a key into attributes, which gives the
        /// real column name, so enum and column names can differ (UserLoginAuthorization is
        /// LoginAuthorization, TargetPathOnIBard is IBardPath, Encryption is Encrypt).
        /// </summary>
        public enum DatabaseBackupAttribute
        {
            /// <summary>
            /// Row key; left out of the insert and update value lists and used only in WHERE
            /// conditions and reads.
            /// </summary>
            ID,
            ScheduleID,
            Server,
            /// <summary>
            /// Stored true when the task uses WindowsNT authentication and false for any other
            /// type, which reads back as SqlServer.
            /// </summary>
            UserLoginAuthorization,
            Login,
            Password,
            DatabaseName,
            TargetPathOnIBard,
            TemporaryLocalPath,
            ForceFullBackup,
            LastBackupTime,
            IncrementalBackupsAmountSinceLastFull,
            MaxIncrementalBackupsAmount,
            /// <summary>
            /// Rows holding -1 here are left out by the select-all and select-by-server queries
            /// through WhereComponentForFullyInitializedBackupTask.
            /// </summary>
            BackupInfoIdOnServer,
            Compression,
            LastBackupStartTime,
            Encryption,
            CredentialsId,
            /// <summary>
            /// Kept as text in the table and parsed into a decimal by ReadSingleBackupTask.
            /// </summary>
            LastCheckpointLSN
        }

        /// <summary>
        /// Shared lookup for all methods; any attribute used elsewhere must be added here, because
        /// indexing a missing key throws KeyNotFoundException, and the insert and update builders
        /// enumerate its keys to decide which columns to write.
        /// </summary>
        private static IDictionary<DatabaseBackupAttribute, DbCommonTools.TableAttributeData> attributes =
            new Dictionary<DatabaseBackupAttribute, DbCommonTools.TableAttributeData>();
        /// <summary>
        /// Table name for every builder-based command and the schedule update in raw SQL; the
        /// compression and encryption updates spell BackupTasks out literally instead.
        /// </summary>
        public static string TableName = "BackupTasks";

        /// <summary>
        /// Runs once before the class is first used, so the map is complete before any Prepare or
        /// Read method looks up a column. Compression and Encrypt are declared Int64 although they
        /// carry yes/no values; reads parse them as long and map them to bool.
        /// </summary>
        static DatabaseBackupDBH()
        {
            attributes.Add(DatabaseBackupAttribute.ID, new DbCommonTools.TableAttributeData("ID", DbType.Int64));
            attributes.Add(DatabaseBackupAttribute.ScheduleID, new DbCommonTools.TableAttributeData("ScheduleID", DbType.Int64));
            attributes.Add(DatabaseBackupAttribute.Server, new DbCommonTools.TableAttributeData("Server", DbType.String));
            attributes.Add(DatabaseBackupAttribute.UserLoginAuthorization, new DbCommonTools.TableAttributeData("LoginAuthorization", DbType.Boolean));
            attributes.Add(DatabaseBackupAttribute.Login, new DbCommonTools.TableAttributeData("Login", DbType.String));
            attributes.Add(DatabaseBackupAttribute.Password, new DbCommonTools.TableAttributeData("Password", DbType.String));
            attributes.Add(DatabaseBackupAttribute.DatabaseName, new DbCommonTools.TableAttributeData("DatabaseName", DbType.String));
            attributes.Add(DatabaseBackupAttribute.TargetPathOnIBard, new DbCommonTools.TableAttributeData("IBardPath", DbType.String));
            attributes.Add(DatabaseBackupAttribute.TemporaryLocalPath, new DbCommonTools.TableAttributeData("TempPath", DbType.String));
            attributes.Add(DatabaseBackupAttribute.ForceFullBackup, new DbCommonTools.TableAttributeData("ForceFullBackup", DbType.Boolean));
            attributes.Add(DatabaseBackupAttribute.LastBackupTime, new DbCommonTools.TableAttributeData("LastBackupTime", DbType.DateTime));
            attributes.Add(
                DatabaseBackupAttribute.IncrementalBackupsAmountSinceLastFull,
                new DbCommonTools.TableAttributeData("IncrementalBackups", DbType.Int32)
            );
            attributes.Add(
                DatabaseBackupAttribute.MaxIncrementalBackupsAmount,
                new DbCommonTools.TableAttributeData("MaxIncrementalBackups", DbType.Int32)
            );
            attributes.Add(DatabaseBackupAttribute.BackupInfoIdOnServer, new DbCommonTools.TableAttributeData("BackupInfoIdOnServer", DbType.Int64));
            attributes.Add(DatabaseBackupAttribute.Compression, new DbCommonTools.TableAttributeData("Compression", DbType.Int64));
            attributes.Add(DatabaseBackupAttribute.LastBackupStartTime, new DbCommonTools.TableAttributeData("LastBackupStartTime", DbType.DateTime));
            attributes.Add(DatabaseBackupAttribute.Encryption, new DbCommonTools.TableAttributeData("Encrypt", DbType.Int64));
            attributes.Add(DatabaseBackupAttribute.CredentialsId, new DbCommonTools.TableAttributeData("CredentialsId", DbType.Int64));
            attributes.Add(DatabaseBackupAttribute.LastCheckpointLSN, new DbCommonTools.TableAttributeData("LastCheckpointLSN", DbType.String));
        }

        /// <summary>
        /// Finds the parameter named after the attribute's column on a prepared command and assigns
        /// the value, so the command must have been prepared with that column's parameter.
        /// </summary>
        private static void SetParameterValue(SQLiteCommand command, DatabaseBackupAttribute attribute, object value)
        {
            CommandBuilder.GetParameter(command, attributes[attribute].Name).Value = value;
        }

        /// <summary>
        /// Sets all parameters to command except id parameter
        /// </summary>
        private static void SetAllParametersExceptID(SQLiteCommand command, DatabaseBackupTask task)
        {
            SetParameterValue(command, DatabaseBackupAttribute.DatabaseName, task.DatabaseName);
            // Login and Password are always written as null, whatever the task holds, so an insert
            // or full update leaves these columns empty.
            SetParameterValue(command, DatabaseBackupAttribute.Login, null);
            SetParameterValue(command, DatabaseBackupAttribute.Password, null);
            SetParameterValue(command, DatabaseBackupAttribute.ScheduleID, task.ScheduleId);
            SetParameterValue(command, DatabaseBackupAttribute.Server, task.Server);
            // Only the full path string is stored; ReadSingleBackupTask rebuilds the path object
            // with IBardVisualRemotePath.Wrap.
            SetParameterValue(command, DatabaseBackupAttribute.TargetPathOnIBard, task.TargetRemotePath.FullPath);
            SetParameterValue(command, DatabaseBackupAttribute.TemporaryLocalPath, task.TemporaryLocalPath);
            // The authentication type is reduced to a boolean: true only for WindowsNT.
            SetParameterValue(command, DatabaseBackupAttribute.UserLoginAuthorization, AuthenticationType.WindowsNT == task.AuthenticationType);
            SetParameterValue(command, DatabaseBackupAttribute.LastBackupTime, task.LastBackupTime);
            SetParameterValue(command, DatabaseBackupAttribute.ForceFullBackup, task.ForceFullBackup);
            SetParameterValue(command, DatabaseBackupAttribute.IncrementalBackupsAmountSinceLastFull, task.IncrementalBackupsAmountSinceLastFull);
            SetParameterValue(command, DatabaseBackupAttribute.MaxIncrementalBackupsAmount, task.MaxIncrementalBackupsAmount);
            SetParameterValue(command, DatabaseBackupAttribute.BackupInfoIdOnServer, task.RemoteId);
            SetParameterValue(command, DatabaseBackupAttribute.Compression, task.Compression);
            SetParameterValue(command, DatabaseBackupAttribute.LastBackupStartTime, task.LastBackupStartTime);
            SetParameterValue(command, DatabaseBackupAttribute.Encryption, task.Encrypted);
            SetParameterValue(command, DatabaseBackupAttribute.CredentialsId, task.CredentialsId);
            SetParameterValue(command, DatabaseBackupAttribute.LastCheckpointLSN, task.LastCheckpointLSN);
        }

        /// <summary>
        /// Builds one task from the reader's current row, so the caller must already have advanced
        /// it with Read; the row must contain every column of the current layout, including
        /// Encrypt, CredentialsId and LastCheckpointLSN.
        /// </summary>
        public static DatabaseBackupTask ReadSingleBackupTask(SQLiteDataReader reader)
        {
            // Each column is read by name through ConvertDBValue, so the column order of the
            // select does not matter.
            long id = DbCommonTools.CommonDBHelpers.ConvertDBValue<long>(reader[attributes[DatabaseBackupAttribute.ID].Name]);
            long scheduleId = DbCommonTools.CommonDBHelpers.ConvertDBValue<long>(reader[attributes[DatabaseBackupAttribute.ScheduleID].Name]);
            bool winAuth = DbCommonTools.CommonDBHelpers.ConvertDBValue<bool>(reader[attributes[DatabaseBackupAttribute.UserLoginAuthorization].Name]);
            string server = DbCommonTools.CommonDBHelpers.ConvertDBValue<string>(reader[attributes[DatabaseBackupAttribute.Server].Name]);
            string login = DbCommonTools.CommonDBHelpers.ConvertDBValue<string>(reader[attributes[DatabaseBackupAttribute.Login].Name]);
            string password = DbCommonTools.CommonDBHelpers.ConvertDBValue<string>(reader[attributes[DatabaseBackupAttribute.Password].Name]);
            string dbName = DbCommonTools.CommonDBHelpers.ConvertDBValue<string>(reader[attributes[DatabaseBackupAttribute.DatabaseName].Name]);
            string localPath = DbCommonTools.CommonDBHelpers.ConvertDBValue<string>(reader[attributes[DatabaseBackupAttribute.TemporaryLocalPath].Name]);
            
            IBardVisualRemotePath remotePath = IBardVisualRemotePath.Wrap(
                DbCommonTools.CommonDBHelpers.ConvertDBValue<string>(reader[attributes[DatabaseBackupAttribute.TargetPathOnIBard].Name])
                );

            bool forceFullBackup = DbCommonTools.CommonDBHelpers.ConvertDBValue<bool>(reader[attributes[DatabaseBackupAttribute.ForceFullBackup].Name]);
            DateTime? lastBackupTime = DbCommonTools.CommonDBHelpers.ConvertDBValue<DateTime?>(reader[attributes[DatabaseBackupAttribute.LastBackupTime].Name]);
            DateTime? lastBackupStartTime = DbCommonTools.CommonDBHelpers.ConvertDBValue<DateTime?>(reader[attributes[DatabaseBackupAttribute.LastBackupStartTime].Name]);

            // SQLite returns these counts as long; they are cast to the uint the task uses, e.g. a
            // stored 3 becomes 3u.
            var maxIncrementalBackups = (uint)DbCommonTools.CommonDBHelpers.ConvertDBValue<long>(reader[attributes[DatabaseBackupAttribute.MaxIncrementalBackupsAmount].Name]);
            var incrementalBackupAmount = (uint)DbCommonTools.CommonDBHelpers.ConvertDBValue<long>(reader[attributes[DatabaseBackupAttribute.IncrementalBackupsAmountSinceLastFull].Name]);

            var remoteId = DbCommonTools.CommonDBHelpers.ConvertDBValue<long>(reader[attributes[DatabaseBackupAttribute.BackupInfoIdOnServer].Name]);
            // The LSN text is converted with Convert.ToDecimal, e.g. "25000000012300001" becomes
            // the decimal 25000000012300001.
            var lsn = Convert.ToDecimal(DbCommonTools.CommonDBHelpers.ConvertDBValue<string>(reader[attributes[DatabaseBackupAttribute.LastCheckpointLSN].Name]));
            // Compression and Encrypt are read via their text form with long.Parse and then mapped
            // to bool by ConversionHelper.LongToBool, the counterpart of the BoolToLong used by
            // the targeted compression and encryption updates.
            bool compression = ConversionHelper.LongToBool(long.Parse(reader[attributes[DatabaseBackupAttribute.Compression].Name].ToString()));
            bool encryption = ConversionHelper.LongToBool(long.Parse(reader[attributes[DatabaseBackupAttribute.Encryption].Name].ToString()));
            // SqlServer is the default; only a true LoginAuthorization value switches it to
            // WindowsNT.
            var authType = AuthenticationType.SqlServer;
            if(winAuth)
            {
                authType = AuthenticationType.WindowsNT;
            }
            // CredentialsId may be NULL in the table; DBNull maps to a null id, and any other
            // value is unboxed directly as long.
            object credentialsIdObj = reader[attributes[DatabaseBackupAttribute.CredentialsId].Name];
            long? credentialsId = null;
            if (credentialsIdObj != DBNull.Value)
            {
                credentialsId = (long)credentialsIdObj;
            }

            // IncrementalBackupsAmountSinceLastFull is not a constructor argument, so the object
            // initializer sets it after construction.
            return new DatabaseBackupTask(id, server, dbName, authType, login, password, scheduleId, remotePath, 
                                          localPath, lastBackupStartTime, lastBackupTime,
                                          forceFullBackup, maxIncrementalBackups, remoteId, compression, encryption, credentialsId, 0, lsn)
            {
                IncrementalBackupsAmountSinceLastFull = incrementalBackupAmount
            };
        }
        /// <summary>
        /// used for backwards compatibility with v3 tasks
        /// </summary>
        internal static DatabaseBackupTask ReadSingleBackupTaskV3(SQLiteDataReader reader)
        {
            long id = DbCommonTools.CommonDBHelpers.ConvertDBValue<long>(reader[attributes[DatabaseBackupAttribute.ID].Name]);
            long scheduleId = DbCommonTools.CommonDBHelpers.ConvertDBValue<long>(reader[attributes[DatabaseBackupAttribute.ScheduleID].Name]);
            bool winAuth = DbCommonTools.CommonDBHelpers.ConvertDBValue<bool>(reader[attributes[DatabaseBackupAttribute.UserLoginAuthorization].Name]);
            string server = DbCommonTools.CommonDBHelpers.ConvertDBValue<string>(reader[attributes[DatabaseBackupAttribute.Server].Name]);
            string login = DbCommonTools.CommonDBHelpers.ConvertDBValue<string>(reader[attributes[DatabaseBackupAttribute.Login].Name]);
            string password = DbCommonTools.CommonDBHelpers.ConvertDBValue<string>(reader[attributes[DatabaseBackupAttribute.Password].Name]);
            string dbName = DbCommonTools.CommonDBHelpers.ConvertDBValue<string>(reader[attributes[DatabaseBackupAttribute.DatabaseName].Name]);
            string localPath = DbCommonTools.CommonDBHelpers.ConvertDBValue<string>(reader[attributes[DatabaseBackupAttribute.TemporaryLocalPath].Name]);

            IBardVisualRemotePath remotePath = IBardVisualRemotePath.Wrap(
                DbCommonTools.CommonDBHelpers.ConvertDBValue<string>(reader[attributes[DatabaseBackupAttribute.TargetPathOnIBard].Name])
            );

            bool forceFullBackup = DbCommonTools.CommonDBHelpers.ConvertDBValue<bool>(reader[attributes[DatabaseBackupAttribute.ForceFullBackup].Name]);
            DateTime? lastBackupTime = DbCommonTools.CommonDBHelpers.ConvertDBValue<DateTime?>(reader[attributes[DatabaseBackupAttribute.LastBackupTime].Name]);
            DateTime? lastBackupStartTime = DbCommonTools.CommonDBHelpers.ConvertDBValue<DateTime?>(reader[attributes[DatabaseBackupAttribute.LastBackupStartTime].Name]);

            var maxIncrementalBackups = (uint)DbCommonTools.CommonDBHelpers.ConvertDBValue<long>(reader[attributes[DatabaseBackupAttribute.MaxIncrementalBackupsAmount].Name]);
            var incrementalBackupAmount = (uint)DbCommonTools.CommonDBHelpers.ConvertDBValue<long>(reader[attributes[DatabaseBackupAttribute.IncrementalBackupsAmountSinceLastFull].Name]);

            var remoteId = DbCommonTools.CommonDBHelpers.ConvertDBValue<long>(reader[attributes[DatabaseBackupAttribute.BackupInfoIdOnServer].Name]);
            // Rows in this layout are read without Encrypt, CredentialsId or LastCheckpointLSN;
            // constants take their place in the constructor call below.
            bool compression = ConversionHelper.LongToBool(long.Parse(reader[attributes[DatabaseBackupAttribute.Compression].Name].ToString()));
            var authType = AuthenticationType.SqlServer;
            if(winAuth)
            {
                authType = AuthenticationType.WindowsNT;
            }

            // Encryption is fixed to false, the credentials id to null and the LSN to 0m, so a
            // task read this way has no encryption, no stored credentials id and a zero
            // checkpoint.
            return new DatabaseBackupTask(id, server, dbName, authType, login, password, scheduleId, 
                                          remotePath, localPath, lastBackupStartTime,
                                          lastBackupTime,
                                          forceFullBackup, maxIncrementalBackups, remoteId, compression, false, null, 0, 0m)
            {
                IncrementalBackupsAmountSinceLastFull = incrementalBackupAmount
            };
        }

        /// <summary>
        /// Builds an INSERT over every mapped column except ID, with one parameter per column named
        /// after it; the new row id comes back from PerformInsertCommand. Prepare once, then call
        /// PerformInsertCommand for each task.
        /// </summary>
        public static void PrepareInsertCommand(SQLiteCommand command)
        {
            var insertBuilder = new DbCommonTools.CommandBuilders.InsertCommandBuilder(TableName);
            foreach (var attributeKey in attributes.Keys)
            {
                // Skipping only ID must stay in step with SetAllParametersExceptID, which fills
                // exactly the other 18 parameters; a new attribute added to the map also has to be
                // set there.
                if (attributeKey == DatabaseBackupAttribute.ID)
                {
                    continue;
                }
                var attr = attributes[attributeKey];
                insertBuilder.AddParameter(attr.Name, attr.DatabaseType);
            }
            insertBuilder.BuildCommand(command);
        }

        /// <summary>
        /// Fills every non-ID parameter from the task, executes, and takes the scalar result as the
        /// new row id. That id is written back to task.BackupTaskId so later update and delete
        /// calls can target the row.
        /// </summary>
        public static void PerformInsertCommand(SQLiteCommand command, DatabaseBackupTask task)
        {
            SetAllParametersExceptID(command, task);
            var res = (long?)command.ExecuteScalar();
            // A null scalar means no id came back; it is raised as a SQLiteException rather than
            // leaving the task without an id.
            if(!res.HasValue)
            {
                throw new SQLiteException("Error during insert operation");
            }
            task.BackupTaskId = (int)res.Value;
        }

        /// <summary>
        /// Prepares database command for update operation
        /// </summary>
        public static void PrepareUpdateCommand(SQLiteCommand command)
        {
            var updateBuilder = new DbCommonTools.CommandBuilders.UpdateCommandBuilder(TableName);
            {
                // SET covers the same columns as the insert, so a full update rewrites every
                // stored field, including Login and Password, which are written as null.
                foreach (var attributeKey in attributes.Keys)
                {
                    if (attributeKey == DatabaseBackupAttribute.ID)
                    {
                        continue;
                    }
                    var attr = attributes[attributeKey];
                    updateBuilder.AddParameter(attr.Name, attr.DatabaseType);
                }
                var idAttr = attributes[DatabaseBackupAttribute.ID];
                // A single WHERE component on ID limits the update to that row; "{0}" is the
                // template slot the component fills.
                updateBuilder.AddWhereCondition(new WhereConditionBuilder("{0}",
                    new WhereConditionComponent(idAttr.Name, idAttr.DatabaseType)
                    ));
            }
            updateBuilder.BuildCommand(command);
        }

        /// <summary>
        /// Performs update operation
        /// </summary>
        /// <param name="command">Prepared with PrepareUpdateCommand</param>
        /// <param name="task">Task to update (must already be added to database (must have BackupTaskId))</param>
        public static int PerformUpdateCommand(SQLiteCommand command, DatabaseBackupTask task)
        {
            // Parameters are filled as for an insert, then the ID used by the WHERE clause is
            // bound from task.BackupTaskId. The result is the affected row count, 0 when no row
            // has that id.
            SetAllParametersExceptID(command, task);
            var id = attributes[DatabaseBackupAttribute.ID];
            CommandBuilder.GetParameter(command, id.Name).Value = task.BackupTaskId;
            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Builds an update of only LastBackupTime, ForceFullBackup, IncrementalBackups and
        /// LastCheckpointLSN, keyed by ID; all other columns keep their stored values.
        /// </summary>
        internal static void PrepareUpdateLastBackupInfoOnlyCommand(SQLiteCommand command)
        {
            var updateBuilder = new DbCommonTools.CommandBuilders.UpdateCommandBuilder(TableName);
            {
                var lastBackupAttr = attributes[DatabaseBackupAttribute.LastBackupTime];
                var forceFullAttr = attributes[DatabaseBackupAttribute.ForceFullBackup];
                var incremetnalsSinceLastFullAttr = attributes[DatabaseBackupAttribute.IncrementalBackupsAmountSinceLastFull];
                var idAttr = attributes[DatabaseBackupAttribute.ID];
                var lastCheckpointLSN = attributes[DatabaseBackupAttribute.LastCheckpointLSN];

                updateBuilder.AddParameter(lastBackupAttr.Name, lastBackupAttr.DatabaseType);
                updateBuilder.AddParameter(forceFullAttr.Name, forceFullAttr.DatabaseType);
                updateBuilder.AddParameter(incremetnalsSinceLastFullAttr.Name, incremetnalsSinceLastFullAttr.DatabaseType);
                updateBuilder.AddParameter(lastCheckpointLSN.Name, lastCheckpointLSN.DatabaseType);
                updateBuilder.AddWhereCondition(
                    new WhereConditionBuilder("{0}",
                        new WhereConditionComponent(idAttr.Name, idAttr.DatabaseType)
                    ));                
            }
            updateBuilder.BuildCommand(command);
        }

        /// <summary>
        /// Binds those four fields and the id from the task to the command from
        /// PrepareUpdateLastBackupInfoOnlyCommand. For example, if the incremental count went from
        /// 2 to 3, only that count, the last backup time, the force flag and the LSN change for
        /// that row. It returns the affected row count.
        /// </summary>
        internal static int PerformUpdateLastBackupInfoOnlyCommand(SQLiteCommand command, DatabaseBackupTask cpTask)
        {
            var lastBackupAttr = attributes[DatabaseBackupAttribute.LastBackupTime];
            var forceFullAttr = attributes[DatabaseBackupAttribute.ForceFullBackup];
            var incremetnalsSinceLastFullAttr = attributes[DatabaseBackupAttribute.IncrementalBackupsAmountSinceLastFull];
            var idAttr = attributes[DatabaseBackupAttribute.ID];
            var lastCheckpointLSN = attributes[DatabaseBackupAttribute.LastCheckpointLSN];

            CommandBuilder.GetParameter(command, lastBackupAttr.Name).Value = cpTask.LastBackupTime;
            CommandBuilder.GetParameter(command, forceFullAttr.Name).Value = cpTask.ForceFullBackup;
            CommandBuilder.GetParameter(command, incremetnalsSinceLastFullAttr.Name).Value = cpTask.IncrementalBackupsAmountSinceLastFull;
            CommandBuilder.GetParameter(command, idAttr.Name).Value = cpTask.BackupTaskId;
            CommandBuilder.GetParameter(command, lastCheckpointLSN.Name).Value = cpTask.LastCheckpointLSN;

            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Prepares database command for update operation
        /// </summary>
        internal static void PrepareUpdateScheduleIdForAllCommand(SQLiteCommand cmd)
        {
            var updateBuilder = new DbCommonTools.CommandBuilders.UpdateCommandBuilder(TableName);
            {
                var scheduleIdAttr = attributes[DatabaseBackupAttribute.ScheduleID];
                updateBuilder.AddParameter(scheduleIdAttr.Name, scheduleIdAttr.DatabaseType);
                // ScheduleID is used twice: as the SET value and, with the "Old" suffix, in the
                // WHERE clause, so the condition gets a separately named parameter and both values
                // can be bound.
                updateBuilder.AddWhereCondition(new WhereConditionBuilder("{0}",
                    new WhereConditionComponent(scheduleIdAttr.Name, scheduleIdAttr.DatabaseType, WhereConditionComponent.ComparsionType.Equal, "Old")
                    ));
            }
            updateBuilder.BuildCommand(cmd);
        }

        /// <summary>
        /// Performs update operation
        /// </summary>
        /// <param name="command">Prepared with PrepareUpdateScheduleIdForAllCommand</param>
        /// <param name="oldScheduleId">Schedule id of tasks to update</param>
        /// <param name="newScheduleId">Schedule id to set</param>
        internal static int PerformUpdateScheduleIdForAllCommand(SQLiteCommand command, long oldScheduleId, long newScheduleId)
        {
            // Moves every task from one schedule to another; e.g. old 5 and new 9 changes all rows
            // with ScheduleID 5 to 9 and returns how many rows changed, 0 if none had 5.
            var scheduleIdAttr = attributes[DatabaseBackupAttribute.ScheduleID];
            CommandBuilder.GetParameter(command, scheduleIdAttr.Name).Value = newScheduleId;
            // The old id goes to the "Old"-suffixed parameter added for the WHERE condition; the
            // new id goes to the plain one used by SET.
            CommandBuilder.GetParameter(command, scheduleIdAttr.Name, "Old").Value = oldScheduleId;
            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// The only filter is the -1 exclusion on BackupInfoIdOnServer, so rows still holding -1
        /// are not returned.
        /// </summary>
        public static void PrepareSelectAllCommand(SQLiteCommand command)
        {
            var selectBuilder = new DbCommonTools.CommandBuilders.SelectCommandBuilder(TableName);
            selectBuilder.AddWhereCondition(new WhereConditionBuilder("{0}", 
                                            WhereComponentForFullyInitializedBackupTask()));
            selectBuilder.BuildCommand(command);
        }

        /// <summary>
        /// Returns an open reader; the caller reads each row with ReadSingleBackupTask and disposes
        /// of the reader.
        /// </summary>
        public static SQLiteDataReader PerformSelectAllCommand(SQLiteCommand command)
        {
            return command.ExecuteReader();
        }

        /// <summary>
        /// Filters by server name and applies the -1 exclusion; the second component has no
        /// parameter, so only the server needs a value when the command runs.
        /// </summary>
        public static void PrepareSelectByServerNameCommand(SQLiteCommand command)
        {
            var selectBuilder = new DbCommonTools.CommandBuilders.SelectCommandBuilder(TableName);
            var serverAttr = attributes[DatabaseBackupAttribute.Server];
            selectBuilder.AddWhereCondition(new WhereConditionBuilder("{0} AND {1}", 
                                            new WhereConditionComponent(serverAttr.Name, serverAttr.DatabaseType),
                                            WhereComponentForFullyInitializedBackupTask()));
            selectBuilder.BuildCommand(command);
        }

        /// <summary>
        /// Unlike the server-only select, this one adds no -1 exclusion, so it also returns tasks
        /// whose BackupInfoIdOnServer is -1.
        /// </summary>
        public static void PrepareSelectByServerNameAndDBNameCommand(SQLiteCommand command)
        {
            var selectBuilder = new DbCommonTools.CommandBuilders.SelectCommandBuilder(TableName);
            var serverAttr = attributes[DatabaseBackupAttribute.Server];
            var dbNameAttr = attributes[DatabaseBackupAttribute.DatabaseName];
            selectBuilder.AddWhereCondition(
                                 new WhereConditionBuilder("{0} AND {1}",
                                     new WhereConditionComponent(serverAttr.Name, serverAttr.DatabaseType),
                                     new WhereConditionComponent(dbNameAttr.Name, dbNameAttr.DatabaseType)
                )
            );
            selectBuilder.BuildCommand(command);
        }

        /// <summary>
        /// Matches tasks by BackupInfoIdOnServer with no -1 exclusion, so binding -1 returns the
        /// rows that still hold -1.
        /// </summary>
        public static void PrepareSelectByIdOnServerCommand(SQLiteCommand command)
        {
            var selectBuilder = new DbCommonTools.CommandBuilders.SelectCommandBuilder(TableName);
            var BackupInfoIdOnServerAttr = attributes[DatabaseBackupAttribute.BackupInfoIdOnServer];
            selectBuilder.AddWhereCondition(
                                 new WhereConditionBuilder("{0}",
                                     new WhereConditionComponent(BackupInfoIdOnServerAttr.Name,
                                                                 BackupInfoIdOnServerAttr.DatabaseType)
                )
            );
            selectBuilder.BuildCommand(command);
        }



        /// <summary>
        /// Builds a literal SQL fragment, not a parameterized comparison; with the current column
        /// name it yields ( `BackupInfoIdOnServer` != -1 ). It is shared by the select-all and
        /// select-by-server commands.
        /// </summary>
        private static WhereConditionComponent WhereComponentForFullyInitializedBackupTask()
        {
            var BackupInfoIdOnServerAttr = attributes[DatabaseBackupAttribute.BackupInfoIdOnServer];
            return new WhereConditionComponent(
                                 string.Format("( `{0}` != -1 )", BackupInfoIdOnServerAttr.Name)
                                 );
        }
        /// <summary>
        /// Binds the server name to the command from PrepareSelectByServerNameCommand and returns
        /// the open reader.
        /// </summary>
        public static SQLiteDataReader PerformSelectByServerNameCommand(SQLiteCommand command, string serverName)
        {
            var serverAttr = attributes[DatabaseBackupAttribute.Server];
            CommandBuilder.GetParameter(command, serverAttr.Name).Value = serverName;
            return command.ExecuteReader();
        }

        /// <summary>
        /// Both values must be bound, matching the two components built by
        /// PrepareSelectByServerNameAndDBNameCommand.
        /// </summary>
        public static SQLiteDataReader PerformSelectByServerNameAndDBNameCommand(SQLiteCommand command, string serverName, string dbName)
        {
            var serverAttr = attributes[DatabaseBackupAttribute.Server];
            var dbNameAttr = attributes[DatabaseBackupAttribute.DatabaseName];
            CommandBuilder.GetParameter(command, serverAttr.Name).Value = serverName;
            CommandBuilder.GetParameter(command, dbNameAttr.Name).Value = dbName;
            return command.ExecuteReader();
        }

        /// <summary>
        /// Binds the remote id to the command from PrepareSelectByIdOnServerCommand and returns the
        /// open reader.
        /// </summary>
        public static SQLiteDataReader PerformSelectByIdOnServerCommand(SQLiteCommand command, long idOnServer)
        {
            var BackupInfoIdOnServerAttr = attributes[DatabaseBackupAttribute.BackupInfoIdOnServer];
            CommandBuilder.GetParameter(command, BackupInfoIdOnServerAttr.Name).Value = idOnServer;
            return command.ExecuteReader();
        }

        /// <summary>
        /// Selects rows whose ID equals the bound value; pairs with PerformSelectByIdCommand.
        /// </summary>
        public static void PrepareSelectByIdCommand(SQLiteCommand command)
        {
            var selectBuilder = new DbCommonTools.CommandBuilders.SelectCommandBuilder(TableName);
            var idAttr = attributes[DatabaseBackupAttribute.ID];
            selectBuilder.AddWhereCondition(new WhereConditionBuilder("{0}", 
                new WhereConditionComponent(idAttr.Name, idAttr.DatabaseType)
                ));
            selectBuilder.BuildCommand(command);
        }

        /// <summary>
        /// An id that matches no row yields a reader with no rows rather than an error.
        /// </summary>
        public static SQLiteDataReader PerformSelectByIdCommand(SQLiteCommand command, long id)
        {
            var idAttr = attributes[DatabaseBackupAttribute.ID];
            CommandBuilder.GetParameter(command, idAttr.Name).Value = id;
            return command.ExecuteReader();
        }

        /// <summary>
        /// Builds a DELETE keyed by ID; the inner braces only limit the builder's scope.
        /// </summary>
        internal static void PrepareDeleteCommand(SQLiteCommand cmd)
        {
            var whereIdAttribute = attributes[DatabaseBackupAttribute.ID];
            {
                var deleteBuilder = new DbCommonTools.CommandBuilders.DeleteCommandBuilder(TableName);
                deleteBuilder.AddWhereCondition(new WhereConditionBuilder("{0}",
                    new WhereConditionComponent(whereIdAttribute.Name, whereIdAttribute.DatabaseType)
                ));
                deleteBuilder.BuildCommand(cmd);
            }
        }

        /// <summary>
        /// Returns the number of deleted rows, so 0 tells the caller no task had that id.
        /// </summary>
        internal static int PerformDeleteCommand(SQLiteCommand command, long id)
        {
            var idAttr = attributes[DatabaseBackupAttribute.ID];
            CommandBuilder.GetParameter(command, idAttr.Name).Value = id;
            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// prepares single update of compression for given remote path, database name and server - updates all tasks matching them
        /// </summary>
        internal static void PrepareUpdateCompressionByRemotePathCommand(SQLiteCommand command)
        {
            // Raw SQL with fixed column names instead of the attribute map, so a column renamed in
            // the static constructor must also be renamed here. Every task matching the path,
            // database and server is updated, not just one.
            command.CommandText = "UPDATE `BackupTasks` SET `Compression`=@Compress" +
                                  " WHERE `IBardPath`=@IBardPath AND `DatabaseName`=@DatabaseName AND `Server`=@Server";
            // @Compress is declared Boolean, but the matching Perform method binds a long produced
            // by BoolToLong.
            command.Parameters.Add("@Compress", DbType.Boolean);
            command.Parameters.Add("@IBardPath", DbType.String);
            command.Parameters.Add("@DatabaseName", DbType.String);
            command.Parameters.Add("@Server", DbType.String);
        }

        internal static int PerformUpdateCompressionByRemotePathCommand(SQLiteCommand command, IBardVisualRemotePath remotePath, 
                                                            string dbName, string servName, bool compression)
        {
            // Compression is stored through BoolToLong, the counterpart of the LongToBool used on
            // reads. The path is matched by its full path string, the same form the insert stores.
            command.Parameters["@Compress"].Value = ConversionHelper.BoolToLong(compression);
            command.Parameters["@IBardPath"].Value = remotePath.FullPath;
            command.Parameters["@DatabaseName"].Value = dbName;
            command.Parameters["@Server"].Value = servName;
            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Raw SQL for moving all tasks from one schedule id to another. `ScheduleId` differs in
        /// case from the mapped ScheduleID column, which works because SQLite column names are
        /// case-insensitive.
        /// </summary>
        public static void PrepareUpdateRootNodesScheduleIDCommand(SQLiteCommand command)
        {
            command.CommandText = "UPDATE `" + TableName + "` SET `ScheduleId`=@ScheduleId "
                                  + "WHERE `ScheduleId`=@ScheduleIdOld ";
            command.Parameters.Add("@ScheduleId", DbType.Int64);
            command.Parameters.Add("@ScheduleIdOld", DbType.Int64);
        }

        /// <summary>
        /// Unlike PerformUpdateScheduleIdForAllCommand, this discards the affected row count, so
        /// callers cannot tell whether any row matched.
        /// </summary>
        public static void PerformUpdateRootNodesScheduleIDCommand(SQLiteCommand command, long databaseIDOld, long databaseID)
        {
            command.Parameters["@ScheduleId"].Value = databaseID;
            command.Parameters["@ScheduleIdOld"].Value = databaseIDOld;
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Same shape as the compression update, setting Encrypt on every task with the given path,
        /// database and server.
        /// </summary>
        internal static void PrepareUpdateEncryptionByRemotePathCommand(SQLiteCommand command)
        {
            command.CommandText = "UPDATE `BackupTasks` SET `Encrypt`=@Encrypt" +
                                  " WHERE `IBardPath`=@IBardPath AND `DatabaseName`=@DatabaseName AND `Server`=@Server";
            command.Parameters.Add("@Encrypt", DbType.Boolean);
            command.Parameters.Add("@IBardPath", DbType.String);
            command.Parameters.Add("@DatabaseName", DbType.String);
            command.Parameters.Add("@Server", DbType.String);
        }

        internal static int PerformUpdateEncryptionByRemotePathCommand(SQLiteCommand command, IBardVisualRemotePath remotePath, 
                                                            string dbName, string servName, bool encryption)
        {
            // Encryption is stored through BoolToLong, matching the long.Parse and LongToBool read
            // in ReadSingleBackupTask; the count of updated rows is returned.
            command.Parameters["@Encrypt"].Value = ConversionHelper.BoolToLong(encryption);
            command.Parameters["@IBardPath"].Value = remotePath.FullPath;
            command.Parameters["@DatabaseName"].Value = dbName;
            command.Parameters["@Server"].Value = servName;
            return command.ExecuteNonQuery();
        }
    }
}
