/*
 * Declares a get-only view of one multi-database backup task: its name, API id, active flag,
 * server, scope, schedule, retention, checks, authentication, filter and Postgres settings.
 * Implementers only supply values; nothing on this interface can change them.
 */
using System;
using System.Collections.Immutable;
using ApiControllers;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;

namespace MSSqlServerBackup.Workflow.State
{
    /// <summary>
    /// Read-only view of a multi-database task.
    /// </summary>
    public interface IMultiDbTaskReadModel
    {
        string Name { get; }
        Guid ApiID { get; }
        bool Active { get; }
        ServerInfo Server { get; }
        ScopeType ScopeType { get; }
        bool? AutomaticallyAddNewDatabases { get; }
        /// <summary>
        /// Both name maps are immutable dictionaries keyed by long ids, so a reader cannot alter a
        /// task's database lists through this view.
        /// </summary>
        IImmutableDictionary<long, string> DatabaseNames { get; }
        IImmutableDictionary<long, string> SystemDatabaseNames { get; }
        bool Encryption { get; }
        Guid ScheduleApiId { get; }
        RetentionApiModel Retention { get; }
        string Description { get; }
        string LocalBackupPath { get; }
        bool DeleteMissingDatabasesFromTask { get; }
        bool DbIntegrityCheck { get; }
        bool DbIsZeroCheck { get; }
        AuthenticationType AuthenticationType { get; }
        DatabaseFilterApiModel Filter { get; }
        PostgresConfigApiModel PostgresConfig { get; }
    }
}
