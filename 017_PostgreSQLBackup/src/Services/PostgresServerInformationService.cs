/*
 * Reads server-level facts from a PostgreSQL instance through its "postgres" database: the names
 * of non-template databases, whether one of them exists, and the server version. Each public call
 * opens and disposes its own connection through OpenConnectionAsync. On failure the error message
 * is logged. TranslateAndThrowConnectionFailure then turns authentication failures into
 * InvalidCredentialException and unreachable hosts into PostgresServerConnectionException,
 * rethrowing anything else with its original stack trace.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Security.Authentication;
using System.Threading.Tasks;
using CoreStructure.PostgreSQLBackup;
using CoreStructure.PostgreSQLBackup.Exceptions;
using NLog;
using Npgsql;

namespace PostgreSQLBackup.Services
{
    public class PostgresServerInformationService : IPostgresInfoProvider
    {
        private readonly ILogger _logger;


        public PostgresServerInformationService(ILogger logger)
        {
            _logger = logger;
        }


        public async Task<bool> IsDatabaseExist(string serverAddress, int port, string login, string password, string databaseName, System.Threading.CancellationToken cancellationToken)
        {
            // The name is bound as a parameter and compared for exact equality, so it is not
            // spliced into the SQL text.
            var sqlQuery = "SELECT datname FROM pg_database WHERE datistemplate = false AND datname = @databaseName;";
            
            // A null name becomes an empty string because the helper binds @databaseName only for
            // a non-null value; a null here would leave the query's parameter unbound.
            var databaseList = await GetDatabaseNamesInternal(serverAddress, port, login, password, sqlQuery, cancellationToken, databaseName ?? string.Empty);
            if (databaseList.Count > 0)
            {
                return true;
            }
            return false;
        }

        public async Task<List<String>> GetDatabaseNames(string serverAddress, int port, string login, string password, System.Threading.CancellationToken cancellationToken)
        {
            // datistemplate = false leaves out template databases such as template0 and template1.
            var sqlQuery = "SELECT datname FROM pg_database WHERE datistemplate = false;";
            return await GetDatabaseNamesInternal(serverAddress, port, login, password, sqlQuery, cancellationToken);
        }

        private async Task<List<String>> GetDatabaseNamesInternal(string serverAddress, int port, string login, string password, string sqlQuery, System.Threading.CancellationToken cancellationToken, string databaseName = null)
        {
            List<String> databases = new List<String>();
            try
            {
                using (var con = await OpenConnectionAsync(serverAddress, port, login, password, cancellationToken))
                {
                    var cmd = new NpgsqlCommand(sqlQuery, con);
                    if (databaseName != null)
                    {
                        cmd.Parameters.AddWithValue("databaseName", databaseName);
                    }

                    var rdr = await cmd.ExecuteReaderAsync(cancellationToken);
                    while (await rdr.ReadAsync(cancellationToken))
                    {
                        // Column 0 is datname; names are collected in the order the server returns
                        // them, with no sorting.
                        databases.Add(rdr[0].ToString());
                    }

                    await con.CloseAsync();

                }
            }
            catch (Exception ex)
            {
                _logger.Error("{message}{ex}", "Error occured during obtaining database names for postgres server", ex.Message);
                // This call always throws, so the exception that leaves the method is either a
                // translated one or the original rethrown with its stack trace.
                TranslateAndThrowConnectionFailure(ex);
                throw;
            }
            return databases;
        }

        public async Task<Version> GetServerVersion(string serverAddress, int port, string login, string password, System.Threading.CancellationToken cancellationToken)
        {
            try
            {
                using (var con = await OpenConnectionAsync(serverAddress, port, login, password, cancellationToken))
                {
                    // The version comes from the opened connection itself; no query runs.
                    var serverVersion = con.PostgreSqlVersion;
                    await con.CloseAsync();
                    return serverVersion;
                }
            }
            catch (Exception ex)
            {
                _logger.Error("{message}{ex}", "Error occured during obtaining server version for postgres server", ex.Message);
                TranslateAndThrowConnectionFailure(ex);
                throw;
            }
        }


        // Opens a connection to the instance's maintenance database ("postgres"), which is the
        // fixed target for all server-level queries. Caller owns (and disposes) the returned connection.
        private static async Task<NpgsqlConnection> OpenConnectionAsync(string serverAddress, int port, string login, string password, System.Threading.CancellationToken cancellationToken)
        {
            var connBuilder = new NpgsqlConnectionStringBuilder
            {
                Host = serverAddress,
                Port = port,
                Username = login,
                Password = password,
                Database = "postgres"
            };

            var result = new NpgsqlConnection(connBuilder.ConnectionString);
            try
            {
                await result.OpenAsync(cancellationToken);
            }
            catch
            {
                // Disposes the connection on a failed open before rethrowing, since no caller
                // receives it to dispose.
                result.Dispose();
                throw;
            }
            return result;
        }

        private static void TranslateAndThrowConnectionFailure(Exception ex)
        {
            // An authentication failure is a message starting with SQLSTATE 28P01, an unreachable
            // host a NpgsqlException with ErrorCode -2147467259 (0x80004005). Every NpgsqlException
            // carries that ErrorCode, so the credentials check comes first. Translate both into the
            // CoreStructure exceptions; rethrow anything else untouched.
            // Matches only when the message begins with the SQLSTATE code itself.
            if (ex.Message.StartsWith("28P01"))
            {
                // The new exception carries no message or inner exception; the original text
                // survives only in the caller's log entry.
                throw new InvalidCredentialException();
            }

            // Any NpgsqlException carrying this code that wasn't a 28P01 message lands here, with
            // its message copied into PostgresServerConnectionException.
            if (ex is NpgsqlException npgsqlException && npgsqlException.ErrorCode == -2147467259)
            {
                throw new PostgresServerConnectionException(ex.Message);
            }

            // Rethrows the original exception object with its stack trace intact, instead of
            // resetting it as throw ex would.
            ExceptionDispatchInfo.Capture(ex).Throw();
        }
    }

}
