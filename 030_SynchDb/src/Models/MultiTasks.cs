/*
 * Defines the small value types that task entities embed for credentials, server, scope, retention
 * and Postgres settings. Auth, Server and both retention types convert to API contract models.
 * DbRetention can also be built from one, so its settings travel both ways.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using ApiControllers;
using ApiControllers.Requests;
using ServerInfo = ApiControllers.ServerInfo;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;

namespace SynchDb.Models {
  public class Auth {
    public string Login {
      get;
      set;
    }

    public string Password {
      get;
      set;
    }

    public AuthenticationType Type {
      get;
      set;
    }

    /// <summary>
    /// The login and password come from the arguments, not from the stored Login and Password. Each
    /// of the three handled types yields an AuthAPIModel with that same Type, and any other value
    /// throws NotSupportedException.
    /// </summary>
    public AuthAPIModel ToAPIAuthModel(string login, string password) {
      switch (Type) {
        case AuthenticationType.WindowsNT:
          return new AuthAPIModel {
            Type = AuthenticationType.WindowsNT,
            Login = login,
            Password = password
          };
        case AuthenticationType.SqlServer:
          return new AuthAPIModel {
            Type = AuthenticationType.SqlServer,
            Login = login,
            Password = password
          };
        case AuthenticationType.Postgres:
          return new AuthAPIModel {
            Type = AuthenticationType.Postgres,
            Login = login,
            Password = password
          };
        default:
          throw new System.NotSupportedException();
      }
    }

  }

  public class Server {
    public string Name { get; set; }

    /// <summary>
    /// Only the name is carried over to ServerInfo.
    /// </summary>
    public ServerInfo ToServerInfo() {
      return new ServerInfo {
        Name = Name
      };
    }
  }

  public class Scope {
    public ScopeType Type { get; set; }

    public bool AutomaticallyAddNewDatabases { get; set; }
  }

  public class DbRetention {
    public RetentionType Type { get; set; }

    /// <summary>
    /// Unsigned, so it cannot go negative, unlike the nullable int counts below.
    /// </summary>
    public uint NumberOfBackups { get; set; }
    /// <summary>
    /// Number of backups - only full backups are taken under consideration. 
    /// </summary>
    public int? NumberOfFullBackups { get; set; }
    /// <summary>
    /// Number of backups - only differential backups are taken under consideration. 
    /// </summary>
    public int? NumberOfDifferentialBackups { get; set; }
    /// <summary>
    /// Number of transaction log backups - backups without full or differential backup are taken under consideration. 
    /// </summary>
    public int? NumberOfBackupsWithTransactionLogBackups { get; set; }

    /// <summary>
    /// Copies all five retention fields. The constructor below does the reverse, so a round trip
    /// keeps every value.
    /// </summary>
    public RetentionApiModel ToApiModel() {
      return new RetentionApiModel {
        Type = Type, NumberOfBackups = NumberOfBackups, NumberOfFullBackups = NumberOfFullBackups, NumberOfDifferentialBackups = NumberOfDifferentialBackups, NumberOfBackupsWithTransactionLogBackups = NumberOfBackupsWithTransactionLogBackups
      };
    }

    public DbRetention() {
    }

    /// <summary>
    /// Reads the API model directly, so a null argument throws NullReferenceException.
    /// </summary>
    public DbRetention(RetentionApiModel retentionApiModel) {
      Type = retentionApiModel.Type;
      NumberOfBackups = retentionApiModel.NumberOfBackups;
      NumberOfFullBackups = retentionApiModel.NumberOfFullBackups;
      NumberOfDifferentialBackups = retentionApiModel.NumberOfDifferentialBackups;
      NumberOfBackupsWithTransactionLogBackups = retentionApiModel.NumberOfBackupsWithTransactionLogBackups;
    }
  }

  /// <summary>
  /// Retention for file tasks. It has no transaction log count, so ToApiModel leaves that field of
  /// RetentionApiModel unassigned.
  /// </summary>
  public class Retention {
    public RetentionType Type { get; set; }

    public uint NumberOfBackups { get; set; }

    public int? NumberOfFullBackups { get; set; }

    public int? NumberOfDifferentialBackups { get; set; }

    public RetentionApiModel ToApiModel() {
      return new RetentionApiModel {
        Type = Type, NumberOfBackups = NumberOfBackups, NumberOfFullBackups = NumberOfFullBackups, NumberOfDifferentialBackups = NumberOfDifferentialBackups
      };
    }
  }

  /// <summary>
  /// Postgres backup settings, referenced from MultiDbTask through PostgresConfigId.
  /// </summary>
  public class PostgresConfig {
    public long Id { get; set; }
    public PostgresBackupScopeEnum PostgresBackupScope { get; set; }
    public PostgresBackupEncoding Encoding { get; set; }
    public PostgresBackupFormat Format { get; set; }
  }
}
