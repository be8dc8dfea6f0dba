/*
 * Builds a backup task description from an add-task request and turns it into per-database backup
 * requests. The constructor copies settings from the request, keeps the given schedule id and
 * credentials id, and inverts the id-to-name database map into a name-to-id lookup.
 * CreateSingleDbBackupRequest then gives each database's request the task's encryption,
 * compression, server name and authentication. When only a name is given, it resolves the database
 * id through that lookup.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using ApiControllers.Requests;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using Helpers;

namespace ApiControllers
{
    public class ServiceAddModel
    {
        public string Name { get; set; }

        public ServerInfo Server { get; set; }

        public AuthenticationType AuthenticationType { get; set; }

        public ScopeAPIModel Scope { get; set; }

        /// <summary>
        /// Fixed at true with no setter, so every request built below asks for compressed packages.
        /// </summary>
        public bool PackagesCompression => true;

        public bool Encrypted { get; set; }

        public int BackupsNb { get; set; }

        public string LocalBackupPath { get; set; }

        public ScheduleAPIModel ScheduleSettings { get; set; }

        public RetentionApiModel Retention { get; set; }

        public string Description { get; set; }

        public DatabaseFilterApiModel Filter { get; set; }

        public long ScheduleId { get; set; }

        /// <summary>
        ///     Added new parameter for backup scheduler service: stores scheduler value.
        /// </summary>
        public ScheduleAPIModel ScheduleValue { get; set; }

        public bool DeleteMissingDatabasesFromTask { get; set; }

        public bool DbIntegrityCheck { get; set; }

        public bool DbIsZeroCheck { get; set; }

        /// <summary>
        /// Set once in the constructor; an empty Guid passed in is replaced by a fresh one.
        /// </summary>
        public readonly Guid ApiId;

        /// <summary>
        /// Name-to-remote-id lookup built by inverting the constructor's id-to-name dictionary.
        /// </summary>
        public readonly ImmutableDictionary<string, long> DatabasesNameMapping;

        public long? CredentialsId { get; private set; }

        //--------------- Postgres
        public PostgresConfigApiModel PostgresConfig { get; set; }

        public TaskSource TaskSource { get; set; }

        public ServiceAddModel(AddMultiDbTaskAPIModel model, long scheduleId, Guid apiId,
            Dictionary<long, string> databasesRemoteIds, long? credentialsId)
        {
            TaskSource = model.TaskSource;
            ApiId = apiId == Guid.Empty ? Guid.NewGuid() : apiId;
            // The names become keys, so ToImmutableDictionary throws if two ids share one database
            // name.
            DatabasesNameMapping = databasesRemoteIds.ToImmutableDictionary(kvp => kvp.Value, kvp => kvp.Key);

            // Stored credentials are rejected for Windows NT authentication before any property is
            // set.
            if (model.Authentication.Type == AuthenticationType.WindowsNT && credentialsId.HasValue)
            {
                throw new ArgumentException("Cannot provide credentials for WindowsNT authentication");
            }

            AuthenticationType = model.Authentication.Type;
            CredentialsId = credentialsId;
            Description = model.Description;
            Encrypted = model.Encrypted;
            DeleteMissingDatabasesFromTask = model.DeleteMissingDatabasesFromTask;
            DbIntegrityCheck = model.DbIntegrityCheck;
            DbIsZeroCheck = model.DbIsZeroCheck;
            Name = model.Name;
            Retention = model.Retention;
            ScheduleSettings = model.ScheduleSettings;
            ScheduleId = scheduleId;
            Scope = model.Scope;
            Server = model.Server;
            BackupsNb = model.BackupsNb;
            Filter = model.Filter;
            LocalBackupPath = model.LocalBackupPath;
            if (model.PostgresConfig != null)
                PostgresConfig = model.PostgresConfig;
        }

        public SingleDbBackupServiceModel CreateSingleDbBackupRequest(string databaseName, bool isSystemDatabase = false)
        {
            // Throws KeyNotFoundException when the name was not in the constructor's map. For
            // databases not listed there, use the overload that takes an explicit id.
            return CreateSingleDbBackupRequest(databaseName, DatabasesNameMapping[databaseName], isSystemDatabase);
        }

        public SingleDbBackupServiceModel CreateSingleDbBackupRequest(string databaseName, long databaseRemoteId, bool isSystemDatabase = false)
        {
            // ScheduleId goes to the model's constructor. ServerName is the server's name for SQL
            // Server, a name built from address and port for Postgres, and null for any other DBMS
            // type.
            var model = new SingleDbBackupServiceModel(ScheduleId)

                        {
                            DatabaseName = databaseName,

                            Encryption = Encrypted,
                            PackagesCompression = PackagesCompression,

                            ServerName = Server.DbmsType == DbmsType.SqlServer ? Server.Name : Server.DbmsType == DbmsType.Postgres ? ServerInfoHelper.GetPostgresServerName(Server.Address, Server.Port) : null,

                            RemoteId = databaseRemoteId,
                            Authentication = new SingleDbBackupServiceModel.AuthenticationInfo
                                             {
                                                 AuthenticationType = AuthenticationType,
                                                 CredentialsId = CredentialsId
                                             },
                            IsSystemDatabase = isSystemDatabase
                              };
            return model;
        }       
    }
}
