/*
 * Shapes a multi-database task, as read from the task service, into the object returned by the
 * task API. FromMultiDbTaskInformation copies the task fields and derives the subtype from the
 * server's DBMS type. It also merges user and system database names into one ID-keyed map, and
 * builds scope and authentication objects whose members depend on the task's scope type and
 * authentication type. Scope and Authentication are typed as object so that anonymous types with
 * different members can be stored in them.
 */
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using MSSqlServerBackup.Workflow.State;
using CoreStructure.MultiBackupTask.State.Model;
using System.Linq;

namespace ApiControllers
{
    class MultiDbTaskAPIGetModel
    {
        /// <summary>
        /// Set from Server.DbmsType: SqlServer maps to SqlServer and every other DBMS type maps to
        /// Postgres.
        /// </summary>
        public BackupSubtypeEnum SpecificType { get; set; }
        /// <summary>
        /// Type is fixed to Database even for PostgreSQL tasks; SpecificType is what tells
        /// the two DBMS kinds apart.
        /// </summary>
        public BackupTypeEnum Type { get; } = BackupTypeEnum.Database;
        public System.Guid Id { get; set; }
        public string Name { get; set; }
        public ServerInfo Server { get; set; }
        /// <summary>
        /// Holds an anonymous object with only AuthenticationType for WindowsNT, or with
        /// AuthenticationType and Login for SQL Server and PostgreSQL logins.
        /// </summary>
        public object Authentication { get; set; }
        public bool Active { get; set; }
        public bool Encrypted { get; set; }
        public object Scope { get; set; }
        public ScheduleAPIModel ScheduleSettings { get; set; }
        public RetentionApiModel Retention { get; set; }
        public string Description { get; set; }
        public bool DeleteMissingDatabasesFromTask { get; set; }
        public bool DbIntegrityCheck { get; set; }
        public bool DbIsZeroCheck { get; set; }
        public string LocalBackupPath { get; set; }
        public DatabaseFilterApiModel Filter { get; set; }
        public PostgresConfigApiModel PostgresConfig { get; set; }


        /// <summary>
        /// Taken from the task information's state, not from the task itself.
        /// </summary>
        public MajorState State { get; set; }
        /// <summary>
        /// Databases and system databases indexed by ID
        /// </summary>
        public ConcurrentDictionary<long, string> Databases { get; set; }

        public static MultiDbTaskAPIGetModel FromMultiDbTaskInformation(MultiDbTaskInformation taskInfo)
        {
            // Union drops only pairs that match on both ID and name. If one ID appears in both the
            // user and system maps with different names, the ConcurrentDictionary constructor
            // throws ArgumentException for the duplicate key. For example, {1:"a"} and {1:"a"}
            // merge into one entry, but {1:"a"} and {1:"b"} throw.
            var multiDbTaskAPIGetModel = new MultiDbTaskAPIGetModel
            {
                Id = taskInfo.Task.ApiID,
                Name = taskInfo.Task.Name,
                Active = taskInfo.Task.Active,
                ScheduleSettings = new ScheduleAPIModel(taskInfo.Task.ScheduleApiId),
                Scope = GetScopeRepresentation(taskInfo.Task),
                Databases = new ConcurrentDictionary<long, string>(taskInfo.Task.DatabaseNames
                    .Union<KeyValuePair<long, string>>(taskInfo.Task.SystemDatabaseNames)),
                State = taskInfo.State,
                Server = taskInfo.Task.Server,
                Authentication = GetAuthenticationRepresentation(taskInfo),
                Encrypted = taskInfo.Task.Encryption,
                Retention = taskInfo.Task.Retention,
                Description = taskInfo.Task.Description,
                Filter = taskInfo.Task.Filter,
                SpecificType = taskInfo.Task.Server.DbmsType == DbmsType.SqlServer
                    ? BackupSubtypeEnum.SqlServer
                    : BackupSubtypeEnum.Postgres,
                PostgresConfig = taskInfo.Task.PostgresConfig,
                DeleteMissingDatabasesFromTask = taskInfo.Task.DeleteMissingDatabasesFromTask,
                DbIntegrityCheck = taskInfo.Task.DbIntegrityCheck,
                DbIsZeroCheck = taskInfo.Task.DbIsZeroCheck,
                LocalBackupPath = taskInfo.Task.LocalBackupPath,
            };
            return multiDbTaskAPIGetModel;
        }

        /// <summary>
        /// Any ScopeType other than AllDatabases or SelectedDatabases throws an ArgumentException
        /// with no message, which stops the whole model from being built.
        /// </summary>
        private static object GetScopeRepresentation(IMultiDbTaskReadModel task)
        {
            switch (task.ScopeType)
            {
                // An all-databases scope returns only the system database names; user databases are still
                // listed in Databases.
                case ScopeType.AllDatabases:
                    var scope = new
                    {
                        Type = ScopeType.AllDatabases,
                        SystemDatabaseNames = task.SystemDatabaseNames.Values.ToList(),
                    };
                    return scope;
                // Only a selected-databases scope carries AutomaticallyAddNewDatabases and the user database
                // names.
                case ScopeType.SelectedDatabases:
                    // The selected scope uses the named ScopeAPIModel, while the all-databases
                    // scope is an anonymous object with only Type and SystemDatabaseNames.
                    var dynamicScope = new ScopeAPIModel
                    {
                        Type = ScopeType.SelectedDatabases,
                        AutomaticallyAddNewDatabases = task.AutomaticallyAddNewDatabases,
                        DatabaseNames = task.DatabaseNames.Values.ToList(),
                        SystemDatabaseNames = task.SystemDatabaseNames.Values.ToList(),
                    };
                    return dynamicScope;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Login is read from the task information rather than the task, and neither object
        /// includes any other credential field. An unrecognised authentication type throws
        /// ArgumentException, and the message carries the value.
        /// </summary>
        private static object GetAuthenticationRepresentation(MultiDbTaskInformation taskInformation)
        {
            switch (taskInformation.Task.AuthenticationType)
            {
                case AuthenticationType.WindowsNT:
                    var windowsAuthentication = new
                    {
                        AuthenticationType = taskInformation.Task.AuthenticationType,
                    };
                    return windowsAuthentication;
                case AuthenticationType.SqlServer:
                case AuthenticationType.Postgres:
                    var sqlServerAuthentication = new
                    {
                        AuthenticationType = taskInformation.Task.AuthenticationType,
                        Login = taskInformation.Login,
                    };
                    return sqlServerAuthentication;
                default:
                    throw new ArgumentException($"Unknown value: {taskInformation.Task.AuthenticationType}", nameof(taskInformation.Task.AuthenticationType));
            }
        }
    }
}
