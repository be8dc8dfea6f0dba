/*
 * Carries restore requests and their parts between the API and the restore code.
 * DatabaseRestoreDefinition describes one database restore: a full dump, an optional differential
 * dump, log dumps and the connection to restore into. Its Validate checks the name and SQL Server
 * credentials. DumpDetails turns a dump entry into DumpDownloadData for fetching.
 * DbBringOnlineRequest validates its server, authentication and database name, collecting every
 * missing field before it throws one ValidationException. The remaining classes are plain shapes
 * for a multi-database restore target.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.RestoreServices;
using CoreStructure.RestoreServices.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using ApiControllers.Requests;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling;

namespace CoreStructure.ApiContracts.ApiRequests
{
    public class DatabaseRestoreDefinition
    {
        public long Id { get; set; }
        public DumpDetails FullDumpDetails { get; set; }
        public DumpDetails DifferentialDumpDetails { get; set; }
        // important: this list should be sorted by dumps create date
        public List<DumpDetails> TransactionLogDumpsDetails { get; set; }
        public long? AlternativeBackupRestoreFileId { get; set; }
        public DBBackupType BackupType { get; set; }
        public string DbName { get; set; }
        public long? Size { get; set; }
        public ServerConnectionInfo ServerConnectionInfo { get; set; }
        public PostgresServerConnectionInfo PostgresServerConnectionInfo { get; set; }
        public ApiRequests.MultiDbTask.PostgresConfigApiModel PostgresConfig { get; set; }
        public Guid TaskId { get; set; }
        public long RestorePointId { get; set; }

        /// <summary>
        /// Checks run in order and the first failure throws, so a blank DbName gives
        /// BadDatabaseNameException before credentials are examined. Only ServerConnectionInfo is
        /// read, so it must be non-null, and the Postgres connection info is not checked.
        /// </summary>
        public void Validate()
        {
            if (string.IsNullOrWhiteSpace(DbName))
            {
                throw new BadDatabaseNameException();
            }

            // Windows authentication with any login or password filled in is rejected. For
            // example, WindowsNT with Login "sa" and an empty Password throws.
            if (ServerConnectionInfo.AuthenticationType == AuthenticationType.WindowsNT &&
                (!string.IsNullOrWhiteSpace(ServerConnectionInfo.Login) || !string.IsNullOrWhiteSpace(ServerConnectionInfo.Password)))
            {
                throw new Exception();
            }

            // SqlServer authentication needs both values, and either one blank gives
            // NoCredentialsException. Other authentication types pass without credential checks.
            if (ServerConnectionInfo.AuthenticationType == AuthenticationType.SqlServer &&
                (string.IsNullOrWhiteSpace(ServerConnectionInfo.Login) || string.IsNullOrWhiteSpace(ServerConnectionInfo.Password)))
            {
                throw new NoCredentialsException();
            }
        }
    }

    public class DumpDetails
    {
        public long Id { get; set; }
        public long Size { get; set; }
        public bool Encrypted { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Copies Id, Encrypted and the two given paths. Size and Name are not carried into
        /// DumpDownloadData.
        /// </summary>
        public DumpDownloadData ToDumpDownloadData(string backupPath, string backupZipPath)
        {
            return new DumpDownloadData()
            {
                IdDump = Id,
                Encrypted = Encrypted,
                BackupPath = backupPath,
                BackupZipPath = backupZipPath
            };
        }
    }

    public class DbBringOnlineRequest : ApiResponses.IIBardValidate
    {
        public Server Server { get; set; }
        public Authentication Authentication { get; set; }
        public string DatabaseName { get; set; }

        /// <summary>
        /// Collects every problem before throwing, so the caller gets all missing fields at once.
        /// For example, Server null, Authentication null and DatabaseName "db" produce one
        /// ValidationException that lists Server and Authentication.
        /// </summary>
        public void Validate(string componentName)
        {
            var result = new List<ValidationInfo>();
            if (Server == null || string.IsNullOrWhiteSpace(Server.Name))
            {
                result.Add(new ValidationInfo
                {
                    FieldName = "Server", Reason = JsonErrorCodes.NOT_PROVIDED
                });
            }

            if (Authentication == null)
            {
                result.Add(new ValidationInfo
                {
                    FieldName = "Authentication",
                    Reason = JsonErrorCodes.NOT_PROVIDED
                });
            }
            else
            {
                // Login and Password are required only for SqlServer authentication; other types
                // pass with both blank.
                if (Authentication.Type == AuthenticationType.SqlServer)
                {
                    if (string.IsNullOrWhiteSpace(Authentication.Login))
                    {
                        result.Add(new ValidationInfo
                        {
                            FieldName = "Login",
                            Reason = JsonErrorCodes.NOT_PROVIDED
                        });
                    }

                    if (string.IsNullOrWhiteSpace(Authentication.Password))
                    {
                        result.Add(new ValidationInfo
                        {
                            FieldName = "Password",
                            Reason = JsonErrorCodes.NOT_PROVIDED
                        });
                    }
                }
            }

            if (string.IsNullOrWhiteSpace(DatabaseName))
            {
                result.Add(new ValidationInfo
                {
                    FieldName = "DatabaseName",
                    Reason = JsonErrorCodes.NOT_PROVIDED
                });
            }

            // An empty list means the request is valid and nothing is thrown.
            if (result.Any())
            {
                throw new ValidationException(componentName, result);
            }
        }
    }

    /// <summary>
    /// A restore target plus the databases to restore into it; this class has no Validate of its
    /// own.
    /// </summary>
    public class DbRestoreRequest
    {
        public Target Target { get; set; }
        public List<Database> Databases { get; set; }
    }

    public class Target
    {
        public ApiControllers.ServerInfo Server { get; set; }
        public Authentication Authentication { get; set; }
        public string Path { get; set; }
    }

    public class Server
    {
        public string Name { get; set; }
    }

    public class Database
    {
        public long Id { get; set; }
        public string TargetName { get; set; }
        public string OriginalName { get; set; }
        public bool IsSystemDatabase { get; set; }
    }

    public class Authentication
    {
        public AuthenticationType Type { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
    }
}
