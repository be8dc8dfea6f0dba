/*
 * Maps backup task settings for SQL Server instances onto rows of one SQLite table and back. A
 * static constructor fixes the table name and a map from each setting to its column name and
 * database type, and the methods below build and read columns through that map. Each operation is
 * a pair: a Prepare method builds the SQL and parameters onto a command, and the matching Perform
 * method fills in values and executes it, so a command goes through Prepare before Perform.
 * Lookups, updates and deletes locate rows by server name, and the ID column is never written.
 */
using CoreStructure.MSSqlServerBackup;
using System.Collections.Generic;
using System.Data;
using DbCommonTools;
using GarraNia.Paths;
using System.Data.SQLite;
using DbCommonTools.CommandBuilders;
using DatabaseCommon;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;

namespace MSSqlServerBackup.BackupConfiguration.DBHelpers
{
    class ServerBackupDBH
    {
        /// <summary>
        /// Every Prepare method builds against this name; it is set in the static constructor, and
        /// a later change would only affect commands prepared afterwards.
        /// </summary>
        public static string TableName;

        #region Support member attribute names
        /// <summary>
        /// Keys for the column map; several differ from their column names, e.g.
        /// UserLoginAuthorization is stored as LoginAuthorization, TargetPathOnIBard as IBardPath
        /// and Encryption as Encrypt.
        /// </summary>
        public enum DatabaseBackupAttribute
        {
            ID,
            ScheduleID,
            Server,
            UserLoginAuthorization,
            Login,
            Password,
            TargetPathOnIBard,
            MaxIncrementalBackupsAmount,
            Compression,
            Encryption,
            AutoAddDBs,
            UpdateScheduleId,
            UpdateFilterId,
            MaxBackupsOnServer,
            CredentialsId
        }

        /// <summary>
        /// Filled only by the static constructor; Dictionary.Add would throw if an attribute were
        /// listed twice.
        /// </summary>
        static IDictionary<DatabaseBackupAttribute, TableAttributeData> attributes;
        #endregion
        static ServerBackupDBH()
        {
            TableName = "SQLServerBackups";

            attributes = new Dictionary<DatabaseBackupAttribute, TableAttributeData>();

            // ID is Int64 in the table but is narrowed to int when stored on the task after an
            // insert.
            attributes.Add(DatabaseBackupAttribute.ID, new TableAttributeData("ID", DbType.Int64));
            attributes.Add(DatabaseBackupAttribute.ScheduleID, new TableAttributeData("ScheduleID", DbType.Int64));
            attributes.Add(DatabaseBackupAttribute.Server, new TableAttributeData("Server", DbType.String));
            attributes.Add(DatabaseBackupAttribute.UserLoginAuthorization, new TableAttributeData("LoginAuthorization", DbType.Boolean));
            attributes.Add(DatabaseBackupAttribute.Login, new TableAttributeData("Login", DbType.String));
            attributes.Add(DatabaseBackupAttribute.Password, new TableAttributeData("Password", DbType.String));
            attributes.Add(DatabaseBackupAttribute.TargetPathOnIBard, new TableAttributeData("IBardPath", DbType.String));
            attributes.Add(DatabaseBackupAttribute.MaxIncrementalBackupsAmount, new TableAttributeData("MaxIncrementalBackups", DbType.Int32));
            attributes.Add(DatabaseBackupAttribute.Compression, new TableAttributeData("Compression", DbType.Int64));
            attributes.Add(DatabaseBackupAttribute.Encryption, new TableAttributeData("Encrypt", DbType.Int64));
            attributes.Add(DatabaseBackupAttribute.AutoAddDBs, new TableAttributeData("AutoAddDBs", DbType.Boolean));
            attributes.Add(DatabaseBackupAttribute.UpdateScheduleId, new TableAttributeData("UpdateScheduleID", DbType.Int64));
            attributes.Add(DatabaseBackupAttribute.UpdateFilterId, new TableAttributeData("UpdateFilterID", DbType.Int64));
            attributes.Add(DatabaseBackupAttribute.MaxBackupsOnServer, new TableAttributeData("MaxBackupsOnServer", DbType.Int32));
            attributes.Add(DatabaseBackupAttribute.CredentialsId, new TableAttributeData("CredentialsId", DbType.Int64));
        }

        /// <summary>
        /// Finds the parameter by the attribute's column name, so it relies on the matching Prepare
        /// step having added that column.
        /// </summary>
        private static void SetParameterValue(SQLiteCommand command, DatabaseBackupAttribute attribute, object value)
        {
            CommandBuilder.GetParameter(command, attributes[attribute].Name).Value = value;
        }

        /// <summary>
        /// UserLoginAuthorization is true only for WindowsNT, so any other authentication type is
        /// stored as false and read back as SqlServer.
        /// </summary>
        private static void SetAllParametersExceptID(SQLiteCommand command, ServerBackupTask task)
        {
            // Login and Password columns are written as null whatever the task holds; the task's
            // credentials are referenced through CredentialsId.
            SetParameterValue(command, DatabaseBackupAttribute.Login, null);
            SetParameterValue(command, DatabaseBackupAttribute.Password, null);
            SetParameterValue(command, DatabaseBackupAttribute.ScheduleID, task.ScheduleId);
            SetParameterValue(command, DatabaseBackupAttribute.Server, task.Server);
            SetParameterValue(command, DatabaseBackupAttribute.UserLoginAuthorization, task.AuthenticationType == AuthenticationType.WindowsNT);
            SetParameterValue(command, DatabaseBackupAttribute.TargetPathOnIBard, task.TargetRemotePath.FullPath);
            SetParameterValue(command, DatabaseBackupAttribute.UserLoginAuthorization, task.AuthenticationType == AuthenticationType.WindowsNT);
            SetParameterValue(command, DatabaseBackupAttribute.MaxIncrementalBackupsAmount, task.MaxIncrementalBackupsAmount);
            SetParameterValue(command, DatabaseBackupAttribute.Compression, task.Compression);
            SetParameterValue(command, DatabaseBackupAttribute.Encryption, task.Encrypted);
            SetParameterValue(command, DatabaseBackupAttribute.AutoAddDBs, task.AutoAddDBs);
            SetParameterValue(command, DatabaseBackupAttribute.UpdateScheduleId, task.UpdateScheduleId);
            SetParameterValue(command, DatabaseBackupAttribute.UpdateFilterId, task.UpdateFilterId);
            SetParameterValue(command, DatabaseBackupAttribute.MaxBackupsOnServer, task.MaxBackupsOnServer);
            SetParameterValue(command, DatabaseBackupAttribute.CredentialsId, task.CredentialsId);
        }

        /// <summary>
        /// ID is left out of the column list; PerformInsertCommand takes the new ID from the
        /// command's scalar result.
        /// </summary>
        public static void PrepareInsertCommand(SQLiteCommand command)
        {
            var insertCmd = new InsertCommandBuilder(TableName);

            foreach (var parameterName in attributes.Keys)
            {
                if (parameterName != DatabaseBackupAttribute.ID)
                {
                    var data = attributes[parameterName];
                    insertCmd.AddParameter(data.Name, data.DatabaseType);
                }
            }

            insertCmd.BuildCommand(command);
        }

        public static void PerformInsertCommand(SQLiteCommand command, ServerBackupTask task)
        {
            SetAllParametersExceptID(command, task);

            // The scalar is unboxed as long?, so a result of another type throws
            // InvalidCastException; a null result is raised as SQLiteException.
            var result = (long?)command.ExecuteScalar();

            if (result != null)
            {
                // In the default unchecked context an ID of 2147483648 would become -2147483648.
                task.BackupTaskId = (int)(long)result;
            }
            else
            {
                throw new SQLiteException("Error during insert operation");
            }
        }

        public static void PrepareSelectByServerNameCommand(SQLiteCommand command)
        {
            var cmd = new SelectCommandBuilder(TableName);
            var data = attributes[DatabaseBackupAttribute.Server];

            // The Server column is the single where condition, filled in through the "{0}" format.
            cmd.AddWhereCondition(new WhereConditionBuilder("{0}", new WhereConditionComponent(data.Name, data.DatabaseType)));

            cmd.BuildCommand(command);
        }

        /// <summary>
        /// Returns the reader for the caller to step through with ReadSingleServerTask and to
        /// dispose.
        /// </summary>
        public static SQLiteDataReader PerformSelectByServerNameCommand(SQLiteCommand command, string serverName)
        {
            CommandBuilder.GetParameter(command, attributes[DatabaseBackupAttribute.Server].Name).Value = serverName;
            return command.ExecuteReader();
        }

        public static void PrepareUpdateCommand(SQLiteCommand command)
        {
            var updateCmd = new UpdateCommandBuilder(TableName);

            foreach (var parameterName in attributes.Keys)
            {
                if (parameterName != DatabaseBackupAttribute.ID)
                {
                    var data = attributes[parameterName];
                    updateCmd.AddParameter(data.Name, data.DatabaseType);
                }
            }

            // The WHERE condition reuses the Server column's name and type, so rows are keyed by
            // server name.
            var serverName = attributes[DatabaseBackupAttribute.Server];

            updateCmd.AddWhereCondition(new WhereConditionBuilder("{0}",
                                                                  new WhereConditionComponent(serverName.Name, serverName.DatabaseType)));

            updateCmd.BuildCommand(command);
        }

        /// <summary>
        /// The Server parameter gets task.Server under the name both the SET list and the WHERE
        /// condition use; the return is the count of rows changed, 0 when no row has that server.
        /// </summary>
        public static int PerformUpdateCommand(SQLiteCommand command, ServerBackupTask task)
        {
            SetAllParametersExceptID(command, task);
            var serverName = attributes[DatabaseBackupAttribute.Server];
            CommandBuilder.GetParameter(command, serverName.Name).Value = task.Server;
            return command.ExecuteNonQuery();
        }

        /// <summary>
        /// Reads the reader's current row, so the caller must already have advanced it with Read.
        /// </summary>
        public static ServerBackupTask ReadSingleServerTask(SQLiteDataReader reader)
        {
            var id = DbCommonTools.CommonDBHelpers.ConvertDBValue<long>(reader[attributes[DatabaseBackupAttribute.ID].Name]);
            var scheduleId = DbCommonTools.CommonDBHelpers.ConvertDBValue<long>(reader[attributes[DatabaseBackupAttribute.ScheduleID].Name]);
            var userLoginAuthorization = DbCommonTools.CommonDBHelpers.ConvertDBValue<bool>(reader[attributes[DatabaseBackupAttribute.UserLoginAuthorization].Name]);
            var serverName = DbCommonTools.CommonDBHelpers.ConvertDBValue<string>(reader[attributes[DatabaseBackupAttribute.Server].Name]);
            var login = DbCommonTools.CommonDBHelpers.ConvertDBValue<string>(reader[attributes[DatabaseBackupAttribute.Login].Name]);
            var password = DbCommonTools.CommonDBHelpers.ConvertDBValue<string>(reader[attributes[DatabaseBackupAttribute.Password].Name]);
            var targetPath = DbCommonTools.CommonDBHelpers.ConvertDBValue<string>(reader[attributes[DatabaseBackupAttribute.TargetPathOnIBard].Name]);
            // Cast to uint in the default unchecked context, so a stored -1 becomes 4294967295;
            // the same holds for MaxBackupsOnServer.
            var maxIncrementalBackupsAmount = (uint)DbCommonTools.CommonDBHelpers.ConvertDBValue<long>(reader[attributes[DatabaseBackupAttribute.MaxIncrementalBackupsAmount].Name]);
            // Compression and Encryption go through ToString and long.Parse; a NULL column gives
            // an empty string, which long.Parse rejects with FormatException.
            var compression = ConversionHelper.LongToBool(long.Parse(reader[attributes[DatabaseBackupAttribute.Compression].Name].ToString()));
            var encryption = ConversionHelper.LongToBool(long.Parse(reader[attributes[DatabaseBackupAttribute.Encryption].Name].ToString()));
            var autoAddDBs = DbCommonTools.CommonDBHelpers.ConvertDBValue<bool>(reader[attributes[DatabaseBackupAttribute.AutoAddDBs].Name]);
            var updateScheduleId = DbCommonTools.CommonDBHelpers.ConvertDBValue<long>(reader[attributes[DatabaseBackupAttribute.UpdateScheduleId].Name]);
            var updateFilterId = DbCommonTools.CommonDBHelpers.ConvertDBValue<long>(reader[attributes[DatabaseBackupAttribute.UpdateFilterId].Name]);
            var maxBackupsOnServer = (uint)DbCommonTools.CommonDBHelpers.ConvertDBValue<long>(reader[attributes[DatabaseBackupAttribute.MaxBackupsOnServer].Name]);

            AuthenticationType authenticationType = AuthenticationType.SqlServer;
            if (userLoginAuthorization)
            {
                authenticationType = AuthenticationType.WindowsNT;
            }
            // CredentialsId is the only column checked explicitly for DBNull, giving a null id;
            // otherwise it is unboxed straight to long, so it must come back as Int64.
            var credentialsIdObj = reader[attributes[DatabaseBackupAttribute.CredentialsId].Name];
            long? credentialsId = null;
            if (credentialsIdObj != System.DBNull.Value)
            {
                credentialsId = (long) credentialsIdObj;
            }
            return new ServerBackupTask(id, serverName, authenticationType, login, password,
                                                             scheduleId, IBardVisualRemotePath.Wrap(targetPath), maxIncrementalBackupsAmount,
                                                             compression, encryption, autoAddDBs, updateScheduleId, updateFilterId, maxBackupsOnServer, credentialsId);
        }

        public static void PrepareSelectAllServersCommand(SQLiteCommand command)
        {
            var cmd = new SelectCommandBuilder(TableName);
            // With no where condition, the reader from PerformSelectAllServersCommand returns
            // every row.
            cmd.BuildCommand(command);
        }

        public static SQLiteDataReader PerformSelectAllServersCommand(SQLiteCommand command)
        {
            return command.ExecuteReader();
        }

        internal static void PrepareDeleteCommand(SQLiteCommand cmd)
        {
            var updateCmd = new DeleteCommandBuilder(TableName);
            var serverName = attributes[DatabaseBackupAttribute.Server];

            updateCmd.AddWhereCondition(new WhereConditionBuilder("{0}",
                                                                  new WhereConditionComponent(serverName.Name, serverName.DatabaseType)));

            updateCmd.BuildCommand(cmd);
        }

        internal static int PerformDeleteCommand(SQLiteCommand command, string server)
        {
            CommandBuilder.GetParameter(command, attributes[DatabaseBackupAttribute.Server].Name).Value = server; 
            // Returns the number of rows removed, 0 when the server had no row.
            return command.ExecuteNonQuery();
        }
    }
}
