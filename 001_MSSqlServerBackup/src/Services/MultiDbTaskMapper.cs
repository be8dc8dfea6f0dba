/*
 * Converts a stored multi-database backup task into the API update model. The public entry point
 * copies the scalar fields directly and hands each nested part to a private helper:
 * authentication, scope, filter, server info and Postgres configuration. Each helper reads only
 * the task passed in, and none of them changes it. Helpers return null or empty lists where the
 * source part is absent, so the result can have null sub-models.
 */
using ApiControllers;
using ApiControllers.Requests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using SynchDb.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using UpdateMultiDbTaskAPIModel = ApiControllers.UpdateMultiDbTaskAPIModel;

namespace MSSqlServerBackup.Services;

public static class MultiDbTaskMapper
{
    /// <summary>
    /// TaskSource falls back to TaskSource.IBARD when the stored value is null. The schedule is
    /// carried only by its ApiID, wrapped in a new ScheduleAPIModel. Retention uses its own
    /// ToApiModel conversion.
    /// </summary>
    public static UpdateMultiDbTaskAPIModel MapMultiDbTaskToUpdateMultiDbTaskAPIModel(MultiDbTask multiDbTask)
    {
        return new UpdateMultiDbTaskAPIModel
        {
            Name = multiDbTask.Name,
            Authentication = MapAuthentication(multiDbTask),
            Scope = MapScope(multiDbTask),
            Encrypted = multiDbTask.Encryption,
            BackupsNb = multiDbTask.BackupsNb,
            DeleteMissingDatabasesFromTask = multiDbTask.DeleteMissingDatabasesFromTask,
            DbIntegrityCheck = multiDbTask.DbIntegrityCheck,
            DbIsZeroCheck = multiDbTask.DbIsZeroCheck,
            ScheduleSettings = new ScheduleAPIModel(multiDbTask.Schedules.ApiID),
            Retention = multiDbTask.Retention.ToApiModel(),
            LocalBackupPath = multiDbTask.LocalBackupPath,
            Description = multiDbTask.Description,
            Filter = MapFilter(multiDbTask),
            Server = MapServerInfo(multiDbTask),
            PostgresConfig = MapPostgresConfig(multiDbTask),
            TaskSource = multiDbTask.TaskSource ?? TaskSource.IBARD
        };
    }

    /// <summary>
    /// The authentication type is always copied. Login and password are copied only when the task
    /// has non-Windows authentication and a non-null CredentialsId.
    /// </summary>
    private static AuthAPIModel MapAuthentication(MultiDbTask multiDbTask)
    {
        AuthAPIModel authenticationModel = new AuthAPIModel
        {
            Type = multiDbTask.Authentication.Type
        };

        // For WindowsNT authentication, or a task with no CredentialsId, Login and Password are
        // left unset on the returned model.
        if (multiDbTask.Authentication.Type == AuthenticationType.WindowsNT || multiDbTask.CredentialsId == null)
            return authenticationModel;

        authenticationModel.Login = multiDbTask.Authentication.Login;
        authenticationModel.Password = multiDbTask.Authentication.Password;

        return authenticationModel;
    }

    /// <summary>
    /// The excluded list skips entries marked IsDeleted and becomes an empty list when the
    /// collection is null. For example, exclusions {A, B (deleted)} give ["A"].
    /// </summary>
    private static ScopeAPIModel MapScope(MultiDbTask multiDbTask)
    {
        ScopeAPIModel scopeModel = new ScopeAPIModel
        {
            AutomaticallyAddNewDatabases = multiDbTask.Scope.AutomaticallyAddNewDatabases,
            Type = multiDbTask.Scope.Type,
            ExcludedFromBackupDatabaseNames = multiDbTask.ExcludedFromBackupDatabases?.Where(excludedDatabase => !excludedDatabase.IsDeleted).Select(excludedDatabase => excludedDatabase.DatabaseName).ToList() ?? new List<string>(),
            DatabaseNames = new List<string>(),
            SystemDatabaseNames = new List<string>()
        };

        // With no backup tasks, both name lists stay empty rather than null.
        if (multiDbTask.BackupTasks == null)
            return scopeModel;

        // Each backup task goes into exactly one list, chosen by IsSystemDatabase. For example,
        // master (system) and Sales give SystemDatabaseNames ["master"] and DatabaseNames
        // ["Sales"].
        foreach (BackupTasks backupTask in multiDbTask.BackupTasks)
        {
            if (backupTask.IsSystemDatabase)
                scopeModel.SystemDatabaseNames.Add(backupTask.DatabaseName);
            else
                scopeModel.DatabaseNames.Add(backupTask.DatabaseName);
        }

        return scopeModel;
    }

    /// <summary>
    /// Returns null when the task has no filter, so the API model's Filter is then null.
    /// </summary>
    private static DatabaseFilterApiModel MapFilter(MultiDbTask multiDbTask)
    {
        if(multiDbTask.Filter != null)
        {
            return new DatabaseFilterApiModel
            {
                Type = multiDbTask.Filter.FilterType,
                Mask = multiDbTask.Filter.Mask
            };
        }

        return null;
    }

    private static ServerInfo MapServerInfo(MultiDbTask multiDbTask)
    {
        // SQL Server info is checked first, so if both server infos are set, the result describes
        // SQL Server and the Postgres address is ignored.
        if (multiDbTask.ServerInfoSqlServer != null)
        {
            return new ServerInfo
            {
                DbmsType = DbmsType.SqlServer,
                Name = multiDbTask.ServerInfoSqlServer.Name
            };
        }
        else if (multiDbTask.ServerInfoPostgres != null)
        {
            // For Postgres, the result carries address, port and the SSL flag but no Name. When
            // neither server info exists, the method returns null.
            return new ServerInfo
            {
                Address = multiDbTask.ServerInfoPostgres.Address,
                Port = multiDbTask.ServerInfoPostgres.Port,
                ForceSslConnection = multiDbTask.ServerInfoPostgres.ForceSslConnection,
                DbmsType = DbmsType.Postgres
            };
        }

        return null;
    }

    private static PostgresConfigApiModel MapPostgresConfig(MultiDbTask multiDbTask)
    {
        // Whether to emit the Postgres config depends on the presence of ServerInfoPostgres, not
        // on PostgresConfig itself. Tasks without Postgres server info get null.
        if (multiDbTask.ServerInfoPostgres != null)
        {
            return new PostgresConfigApiModel
            {
                PostgresBackupScope = multiDbTask.PostgresConfig.PostgresBackupScope,
                Encoding = multiDbTask.PostgresConfig.Encoding,
                Format = multiDbTask.PostgresConfig.Format
            };
        }

        return null;
    }
}
