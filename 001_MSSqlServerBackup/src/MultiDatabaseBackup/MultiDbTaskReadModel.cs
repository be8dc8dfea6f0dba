/*
 * Copies a multi-database task entity into a flat read model once, in the constructor. Basic
 * settings are copied directly, and backup tasks are split into user and system database name
 * maps. Server info, authentication type, filter and Postgres settings are converted into API
 * shapes where present.
 */
using System;
using System.Linq;
using System.Collections.Immutable;
using ApiControllers;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using MSSqlServerBackup.Workflow.State;
using SynchDb.Models;

namespace MSSqlServerBackup.MultiDatabaseBackup;

public class MultiDbTaskReadModel : IMultiDbTaskReadModel
{
    public MultiDbTaskReadModel(MultiDbTask task)
    {
        Name = task.Name;
        ApiID = task.ApiID;
        Active = task.Active;
        ScopeType = task.Scope.Type;
        AutomaticallyAddNewDatabases = task.Scope.AutomaticallyAddNewDatabases;
        // Both maps are keyed by BackupInfoIdOnServer and split on IsSystemDatabase;
        // ToImmutableDictionary throws if two backup tasks in one group share that id.
        DatabaseNames = task.BackupTasks.Where(bt => !bt.IsSystemDatabase).ToImmutableDictionary(bt => bt.BackupInfoIdOnServer, bt => bt.DatabaseName);
        SystemDatabaseNames = task.BackupTasks.Where(bt =>  bt.IsSystemDatabase).ToImmutableDictionary(bt => bt.BackupInfoIdOnServer, bt => bt.DatabaseName);
        Encryption = task.Encryption;
        ScheduleApiId = task.Schedules.ApiID;
        // Retention is converted through ToApiModel instead of being copied.
        Retention = task.Retention.ToApiModel();
        Description = task.Description;
        LocalBackupPath = task.LocalBackupPath;
        DeleteMissingDatabasesFromTask = task.DeleteMissingDatabasesFromTask;
        DbIntegrityCheck = task.DbIntegrityCheck;
        DbIsZeroCheck = task.DbIsZeroCheck;
        TaskSource = task.TaskSource;
        // Filter stays null when the task has none; otherwise its mask and filter type are copied.
        Filter = task.Filter is null ? null : new DatabaseFilterApiModel() { Mask = task.Filter.Mask, Type = task.Filter.FilterType };

        // The SQL Server info wins when both are set; when neither is set, Server stays null.
        if (task.ServerInfoSqlServer is not null)
        {
            Server = new ServerInfo()
            {
                DbmsType = CoreStructure.ApiContracts.ApiRequests.MultiDbTask.DbmsType.SqlServer,
                Name = task.ServerInfoSqlServer.Name,
            };
        }
        else if (task.ServerInfoPostgres is not null)
        {
            // Postgres servers are described by address, port and the SSL flag, not by name.
            Server = new ServerInfo()
            {
                DbmsType = CoreStructure.ApiContracts.ApiRequests.MultiDbTask.DbmsType.Postgres,
                Address = task.ServerInfoPostgres.Address,
                Port = task.ServerInfoPostgres.Port,
                ForceSslConnection = task.ServerInfoPostgres.ForceSslConnection,
            };
        }

        // Only WindowsNT, SqlServer and Postgres are copied; any other type leaves the property at
        // the enum's default value.
        if (task.Authentication.Type == CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.AuthenticationType.WindowsNT)
        {
            AuthenticationType = CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.AuthenticationType.WindowsNT;
        }
        else if (task.Authentication.Type == CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.AuthenticationType.SqlServer)
        {
            AuthenticationType = CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.AuthenticationType.SqlServer;
        }
        else if (task.Authentication.Type == CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.AuthenticationType.Postgres)
        {
            AuthenticationType = CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.AuthenticationType.Postgres;
        }

        // Built only when the task has Postgres settings; otherwise left null.
        if (task.PostgresConfig is not null)
        {
            PostgresConfig = new PostgresConfigApiModel
            {
                Encoding = task.PostgresConfig.Encoding,
                Format = task.PostgresConfig.Format,
                PostgresBackupScope = task.PostgresConfig.PostgresBackupScope
            };
        }
    }

    public string Name { get; private set; }

    public Guid ApiID { get; private set; }

    public bool Active { get; private set; }

    public ServerInfo Server { get; private set; }

    public ScopeType ScopeType { get; private set; }

    public bool? AutomaticallyAddNewDatabases { get; private set; }

    public IImmutableDictionary<long, string> DatabaseNames { get; private set; }

    public IImmutableDictionary<long, string> SystemDatabaseNames { get; private set; }

    public bool Encryption { get; private set; }

    public Guid ScheduleApiId { get; private set; }

    public RetentionApiModel Retention { get; private set; }

    public string Description { get; private set; }

    /// <summary>
    /// Get-only, so these values can be set only in the constructor.
    /// </summary>
    public string LocalBackupPath { get; }

    public bool DeleteMissingDatabasesFromTask { get; }

    /// <summary>
    /// Unlike most other properties, the two check flags have public setters and can change after
    /// construction.
    /// </summary>
    public bool DbIntegrityCheck { get; set; }

    public bool DbIsZeroCheck { get; set; }
    public CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.AuthenticationType AuthenticationType { get; private set; }

    public DatabaseFilterApiModel? Filter { get; }

    public PostgresConfigApiModel? PostgresConfig { get; }
    public TaskSource? TaskSource { get; private set; }
}
