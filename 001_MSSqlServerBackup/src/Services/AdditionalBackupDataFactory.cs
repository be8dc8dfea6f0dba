/*
 * Builds the extra data attached to a multi-database task's backup. It combines a ServerInfo
 * filled from whichever server section the task has, an optional copy of the Postgres config, a
 * remote name made from the task name and backup time, and the task's local backup path. The two
 * populate helpers write to the same ServerInfo in turn.
 */
using System;
using ApiControllers;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.MultiDatabaseBacup;
using SynchDb.Models;

namespace MSSqlServerBackup.Services;

public static class AdditionalBackupDataFactory
{
    public static MultiDbTaskAdditionalBackupData PopulateAdditionalBackupData(MultiDbTask multiDbTask, DateTime backupDate)
    {
        var serverInfo = new ServerInfo();
        
        // The SQL Server step runs first, so a task with both sections ends with DbmsType Postgres
        // while Name still comes from the SQL Server section; with neither section, the ServerInfo
        // keeps its defaults.
        PopulateSqlServerInfoIfNeeded(serverInfo, multiDbTask);
        PopulatePostgresServerInfoIfNeeded(serverInfo, multiDbTask);

        var postgresConfig = CreatePostgresConfigApiModel(multiDbTask);
        
        // The time uses a 24-hour clock, hyphens instead of colons and an underscore between date
        // and time, so the name holds no colons or spaces.
        var remoteName = $"{multiDbTask.Name}-{backupDate:yyyy-MM-dd_HH-mm-ss}";
        
        return new MultiDbTaskAdditionalBackupData(serverInfo, postgresConfig, remoteName, multiDbTask.LocalBackupPath);
    }

    private static void PopulateSqlServerInfoIfNeeded(ApiControllers.ServerInfo serverMultiTaskModel, MultiDbTask multiDbTask)
    {
        if (multiDbTask.ServerInfoSqlServer != null)
        {
            serverMultiTaskModel.DbmsType = DbmsType.SqlServer;
            serverMultiTaskModel.Name = multiDbTask.ServerInfoSqlServer.Name;
        }
    }

    private static void PopulatePostgresServerInfoIfNeeded(ApiControllers.ServerInfo serverMultiTaskModel, MultiDbTask multiDbTask)
    {
        if (multiDbTask.ServerInfoPostgres != null)
        {
            serverMultiTaskModel.DbmsType = DbmsType.Postgres;
            serverMultiTaskModel.Port = multiDbTask.ServerInfoPostgres.Port;
            serverMultiTaskModel.Address = multiDbTask.ServerInfoPostgres.Address;
            serverMultiTaskModel.ForceSslConnection = multiDbTask.ServerInfoPostgres.ForceSslConnection;
        }
    }

    private static PostgresConfigApiModel CreatePostgresConfigApiModel(MultiDbTask multiDbTask)
    {
        // Stays null when the task has no Postgres config, and is passed on as null.
        PostgresConfigApiModel postgresConfig = null; 
        if (multiDbTask.PostgresConfig != null)
        {
            postgresConfig = new PostgresConfigApiModel()
            {
                Encoding = multiDbTask.PostgresConfig.Encoding,
                Format = multiDbTask.PostgresConfig.Format,
                PostgresBackupScope = multiDbTask.PostgresConfig.PostgresBackupScope,
            };
        }

        return postgresConfig;
    }
}
