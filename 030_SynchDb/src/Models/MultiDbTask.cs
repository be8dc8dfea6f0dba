/*
 * Holds one stored database backup task. It carries its identities (Id, RemoteId and ApiID) and
 * settings in the value types Server, Auth, Scope and DbRetention. Nullable keys sit beside the
 * schedule, filter, server info and Postgres settings, and a separate key holds the credentials.
 * Occurrences lists the run records, and each points back through MultiDbTaskId.
 */
using System;
using System.Collections.Generic;
using Communication.BackupTasks.Models;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;
using SynchDb.Models.NewSchedules;

namespace SynchDb.Models {
  public class MultiDbTask : SoftDeleteEntity {
    public long Id { get; set; }

    public long RemoteId { get; set; }

    public string Name { get; set; }

    public List<BackupTasks> BackupTasks { get; set; }

    public List<ExcludedFromBackupDatabases> ExcludedFromBackupDatabases { get; set; }

    public bool Active { get; set; }

    public long? SchedulesId { get; set; }

    public long? FilterId { get; set; }

    public long? ServerInfoSqlServerId { get; set; }

    public virtual ServerInfoSqlServer ServerInfoSqlServer { get; set; }

    public long? ServerInfoPostgresId { get; set; }

    public ServerInfoPostgres ServerInfoPostgres { get; set; }

    public virtual NewSchedule Schedules { get; set; }

    public virtual DatabaseBackupFilter Filter { get; set; }

    public long? PostgresConfigId { get; set; }

    public PostgresConfig PostgresConfig { get; set; }

    public Guid ApiID { get; set; }

    public Server Server { get; set; }
    /// <summary>
    /// Auth.ToAPIAuthModel takes the login and password as arguments, so converting this value does
    /// not read its stored Login and Password.
    /// </summary>
    public Auth Authentication { get; set; }
    public Scope Scope { get; set; }
    public bool Encryption { get; set; }

    public int BackupsNb { get; set; }
    /// <summary>
    /// Unlike the Retention used by file tasks, DbRetention also carries a count for transaction
    /// log backups.
    /// </summary>
    public DbRetention Retention { get; set; }
    public string Description { get; set; }

    public long? CredentialsId { get; set; }

    public bool DeleteMissingDatabasesFromTask { get; set; }

    public bool DbIntegrityCheck { get; set; }

    public bool DbIsZeroCheck { get; set; }

    public string LocalBackupPath { get; set; }

    public TaskSource? TaskSource { get; set; }

    public IList<MultiDbTaskOccurrence> Occurrences { get; set; }
  }
}
