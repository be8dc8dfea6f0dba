/*
 * Turns an API request for a multi-database backup task into read-only data objects for the
 * storage layer. The base class converts the API scope, retention, filter and Postgres settings
 * into persistence types and copies the other values into readonly fields. The update model adds
 * the local row id. The create model adds an API id, ids of related rows, the task source and a
 * compression flag fixed at true. Both derived constructors take every shared value from a
 * ServiceAddModel, with the schedule id and id lists passed in separately.
 */
using System.Collections.Generic;
using ApiControllers;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using SynchDb.Models;

namespace SynchDb.MultiDatabaseBackup.Impl
{
    public class MultiDbTaskDAOBase
    {
        public readonly string LocalBackupPath;
        public readonly Auth Authentication;
        public readonly Scope Scope;
        public readonly DbRetention Retention;
        public readonly string Name;
        public readonly bool Encryption;
        public readonly long? ScheduleId;
        public readonly IReadOnlyList<long> DatabasebackupIds;
        public readonly IReadOnlyList<long> ExcludedDatabaseIds;
        public readonly bool DeleteMissingDatabasesFromTask;
        public readonly bool DbIntegrityCheck;
        public readonly bool DbIsZeroCheck;
        public readonly string Description;
        public readonly int BackupsNb;
        public readonly long? CredentialId;
        public readonly DatabaseBackupFilter Filter;
        public readonly PostgresConfig PostgresConfig;

        /// <summary>
        /// The scope and retention models must not be null, because their converters read them
        /// without a check. Filter and Postgres config may be null, and their fields then stay
        /// null.
        /// </summary>
        public MultiDbTaskDAOBase(ScopeAPIModel scopeModel, AuthenticationType authenticationType,
            RetentionApiModel retentionModel, string name, bool encrypted,
            long? scheduleId, IReadOnlyList<long> databaseBackupIds,
            string localBackupPath,
            IReadOnlyList<long> excludedDatabaseIds, string description, int backupsNb, DatabaseFilterApiModel filter,
            bool deleteMissingDatabasesFromTask, bool dbIntegrityCheck, bool dbIsZeroCdheck, long? credentialId = null,
            PostgresConfigApiModel postgresConfig = null)
        {
            // Only the authentication type is set on the new Auth.
            Authentication = new Auth{Type = authenticationType};
            Scope = CreateFromAPIScope(scopeModel);
            Retention = CreateFromAPIRetention(retentionModel);
            Name = name;
            Encryption = encrypted;
            ScheduleId = scheduleId;
            DatabasebackupIds = databaseBackupIds;
            ExcludedDatabaseIds = excludedDatabaseIds;
            Description = description;
            BackupsNb = backupsNb;
            CredentialId = credentialId;
            Filter = CreateFromAPIFilter(filter);
            PostgresConfig = CreateFromApiPostgresConfig(postgresConfig);
            DeleteMissingDatabasesFromTask = deleteMissingDatabasesFromTask;
            DbIntegrityCheck = dbIntegrityCheck;
            DbIsZeroCheck = dbIsZeroCdheck;
            LocalBackupPath = localBackupPath;
        }

        /// <summary>
        /// Copies encoding, format and backup scope into a new PostgresConfig; null input gives
        /// null.
        /// </summary>
        private PostgresConfig CreateFromApiPostgresConfig(PostgresConfigApiModel apiModel)
        {
            if (apiModel == null) return null;
            return new PostgresConfig
            {
                Encoding = apiModel.Encoding,
                Format = apiModel.Format,
                PostgresBackupScope = apiModel.PostgresBackupScope
            };
        }

        /// <summary>
        /// Only type and mask are copied; the new filter object's Id stays unset.
        /// </summary>
        private DatabaseBackupFilter CreateFromAPIFilter(DatabaseFilterApiModel filter)
        {
            if (filter == null) return null;
            return new DatabaseBackupFilter {FilterType = filter.Type, Mask = filter.Mask};
        }

        /// <summary>
        /// Copies the retention type and all four backup counters one for one.
        /// </summary>
        private DbRetention CreateFromAPIRetention(RetentionApiModel requestRetention)
        {
            return new DbRetention
            {
                Type = requestRetention.Type,
                NumberOfBackups = requestRetention.NumberOfBackups,
                NumberOfDifferentialBackups = requestRetention.NumberOfDifferentialBackups,
                NumberOfFullBackups = requestRetention.NumberOfFullBackups,
                NumberOfBackupsWithTransactionLogBackups = requestRetention.NumberOfBackupsWithTransactionLogBackups
            };
        }

        /// <summary>
        /// For AllDatabases, automatic addition is forced on and the flag is never read, because
        /// the || stops early. For any other type the flag must have a value, or .Value throws
        /// InvalidOperationException. For example, AllDatabases with a null flag gives true, and
        /// another type with false gives false.
        /// </summary>
        private Scope CreateFromAPIScope(ScopeAPIModel requestScope)
        {
            return new Scope
            {
                Type = requestScope.Type,
                AutomaticallyAddNewDatabases = requestScope.Type == ScopeType.AllDatabases ||
                                               requestScope.AutomaticallyAddNewDatabases.Value
            };
        }
    }

    /// <summary>
    /// Describes an edit: LocalId identifies the existing task row to change.
    /// </summary>
    public class MultiDbTaskUpdateModel : MultiDbTaskDAOBase
    {
        public readonly long LocalId;

        /// <summary>
        /// CredentialsId and PostgresConfig from the request fill the base's optional parameters,
        /// so updates set them just as creates do.
        /// </summary>
        public MultiDbTaskUpdateModel(
            long localId,
            long scheduleId,
            ServiceAddModel request,
            IReadOnlyList<long> databaseBackupTaskIds,
            List<long> excludedDatabaseIds) : base(
            request.Scope,
            request.AuthenticationType,
            request.Retention,
            request.Name,
            request.Encrypted,
            scheduleId,
            databaseBackupTaskIds,
            request.LocalBackupPath,
            excludedDatabaseIds,
            request.Description,
            request.BackupsNb, request.Filter, request.DeleteMissingDatabasesFromTask, request.DbIntegrityCheck,
            request.DbIsZeroCheck, request.CredentialsId, request.PostgresConfig)
        {
            LocalId = localId;
        }
    }

    public class MultiDbTaskCreateModel : MultiDbTaskDAOBase
    {
        /// <summary>
        /// Always true; this value is not taken from the request.
        /// </summary>
        public bool PackageCompression => true;
        public readonly System.Guid ApiId;
        public readonly long? FilterId;
        public readonly long? ServerInfoPostgresId;
        public readonly long? ServerInfoSqlServerId;
        public readonly long? PostgresConfigId;
        public readonly CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums.TaskSource TaskSource;

        /// <summary>
        /// Alongside the Filter and PostgresConfig objects converted in the base, this model keeps
        /// separate id fields for them. All id arguments are copied unchanged and may be null.
        /// </summary>
        public MultiDbTaskCreateModel(ServiceAddModel request, long? filterId, long scheduleId,
            IReadOnlyList<long> databaseBackupIds, System.Guid apiId, long? serverInfoPostgresId,
            long? serverInfoSqlServerId, long? postgresConfigId,IReadOnlyList<long> excludedDatabaseIds) :
            base(request.Scope, request.AuthenticationType,
                request.Retention, request.Name, request.Encrypted,
                scheduleId, databaseBackupIds, request.LocalBackupPath, excludedDatabaseIds,
                request.Description, request.BackupsNb, request.Filter, request.DeleteMissingDatabasesFromTask,
                request.DbIntegrityCheck, request.DbIsZeroCheck, request.CredentialsId, request.PostgresConfig)
        {
            FilterId = filterId;
            ServerInfoPostgresId = serverInfoPostgresId;
            ServerInfoSqlServerId = serverInfoSqlServerId;
            PostgresConfigId = postgresConfigId;
            ApiId = apiId;
            // TaskSource is read directly from the request, not passed through the base
            // constructor.
            TaskSource = request.TaskSource;
        }
    }
}
