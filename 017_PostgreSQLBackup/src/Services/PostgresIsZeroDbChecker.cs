/*
 * Decides whether a PostgreSQL database holds no user tables or views. IsZeroDatabase looks up
 * stored credentials by id and builds a connection string from the backup info's address and port,
 * the credentials and the database name. It then runs a count query through
 * IPostgreSQLQueryExecutor. Any failure leaves as DbIsZeroCheckException: a missing database
 * (SQLSTATE 3D000) wraps a DataBaseNotFoundException, and anything else, including missing
 * credentials, wraps the original exception.
 */
using System;
using System.Data.Common;
using System.Security.Authentication;
using System.Threading.Tasks;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.PostgreSQLBackup.Backup;
using CoreStructure.RestoreServices.Exceptions;
using MSSqlServerBackup.Exceptions;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using NLog;
using Npgsql;
using PostgreSQLBackup.Services.Interfaces;

namespace PostgreSQLBackup.Services
{
    public class PostgresIsZeroDbChecker : IDbPostgresZeroChecker
    {
        // SQLSTATE 3D000 = invalid_catalog_name: Postgres returns it when connecting to a
        // database that doesn't exist, which we translate into the domain's DataBaseNotFoundException.
        private const string InvalidCatalogNameSqlState = "3D000";

        private readonly ICredentialsStore _credentialsStore;
        private readonly ILogger _logger;
        private readonly IPostgreSQLQueryExecutor _postgreSQLQueryExecutor;

        public PostgresIsZeroDbChecker(
            ILogger logger,
            ICredentialsStore credentialsStore,
            IPostgreSQLQueryExecutor postgreSQLQueryExecutor)
        {
            _logger = logger;
            _credentialsStore = credentialsStore;
            _postgreSQLQueryExecutor = postgreSQLQueryExecutor;
        }

        /// <summary>
        /// Returns true only when the count is exactly 0; a database with one table or view returns
        /// false.
        /// </summary>
        public async Task<bool> IsZeroDatabase(string databaseName, long? credentialsId, PostgresBackupAdditionalInfo postgresBackupInfo,
            string processId, System.Threading.CancellationToken cancellationToken)
        {
            try
            {
                return await PerformZeroCheck(databaseName, credentialsId, postgresBackupInfo, processId, cancellationToken);
            }
            catch (PostgresException pex) when (pex.SqlState == InvalidCatalogNameSqlState)
            {
                // The first catch handles only 3D000 PostgresExceptions; every other
                // PostgresException falls through to the general catch below.
                _logger.Error(pex, "{message} {databaseName} {processId}",
                    "Error during Postgres IsZero database check - database does not exist",
                    databaseName, processId);
                throw new DbIsZeroCheckException(new DataBaseNotFoundException(pex.MessageText, pex));
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "{message} {databaseName} {processId}",
                    "Error during Postgres IsZero database check",
                    databaseName, processId);
                // This also wraps InvalidCredentialException from FindCredentialsOrThrow and an
                // OperationCanceledException from a cancelled token.
                throw new DbIsZeroCheckException(ex);
            }
        }

        private async Task<bool> PerformZeroCheck(string databaseName, long? credentialsId, PostgresBackupAdditionalInfo postgresBackupInfo,
            string processId, System.Threading.CancellationToken cancellationToken)
        {
            // Credentials are resolved before any connection, so a missing id or unknown entry
            // fails without network traffic.
            var serverCredentials = FindCredentialsOrThrow(credentialsId);
            string connectionString = BuildPostgresConnectionString(databaseName, postgresBackupInfo, serverCredentials);
            bool result = await ExecuteIsZeroPostgresDatabaseCheck(connectionString, cancellationToken);

            _logger.Info("{message} {databaseName} {processId}",
                "Executed Postgres IsZero database check", databaseName, processId);
            return result;
        }

        private Credentials FindCredentialsOrThrow(long? credentialsId)
        {
            // Both a null id and an id the store doesn't know end as the same
            // InvalidCredentialException.
            if (!credentialsId.HasValue)
            {
                throw new InvalidCredentialException();
            }

            var serverCredentials = _credentialsStore.TryFindCredentials((int)credentialsId.Value);
            if (serverCredentials == null)
            {
                throw new InvalidCredentialException();
            }
            return serverCredentials;
        }


        private static string BuildPostgresConnectionString(string databaseName, PostgresBackupAdditionalInfo postgresBackupInfo, Credentials serverCredentials)
        {
            var connBuilder = new NpgsqlConnectionStringBuilder
            {
                Host = postgresBackupInfo.Address,
                Port = postgresBackupInfo.Port,
                Username = serverCredentials.User,
                Password = serverCredentials.Password,
                Database = databaseName
            };

            // The builder quotes values containing separators such as ';', so a password or name
            // with them stays one value.
            return connBuilder.ConnectionString;
        }

        // Whether the connected database contains no user tables or views — i.e. has never been
        // initialized. Counts user ('r' table) and view ('v') objects in non-system schemas.
        public async Task<bool> ExecuteIsZeroPostgresDatabaseCheck(string connectionString, System.Threading.CancellationToken cancellationToken)
        {
            // The executor opens and disposes the connection; the count covers relkind r and v
            // only, so sequences, indexes and materialized views don't count.
            return await _postgreSQLQueryExecutor.ExecutePostgresCommandAsync(connectionString, @"
                SELECT COUNT(*) AS UserObjectCount
                FROM pg_catalog.pg_class c
                JOIN pg_catalog.pg_namespace n ON c.relnamespace = n.oid
                WHERE n.nspname NOT IN ('pg_catalog', 'information_schema')  -- schematy systemowe
                  AND c.relkind IN ('r', 'v')  -- tabele ('r') i widoki ('v')", 
                async (command) =>
                {
                    // COUNT(*) comes back as a bigint, e.g. a boxed long 0 for an empty database.
                    var result = await command.ExecuteScalarAsync(cancellationToken);

                    // The scalar is compared through its text: "0" gives true, "5" gives false,
                    // and a null result or a count above int.MaxValue fails int.TryParse and gives
                    // false.
                    return int.TryParse(result?.ToString(), out var numericResult) && numericResult == 0;
                }, cancellationToken);
        }
    }
}
