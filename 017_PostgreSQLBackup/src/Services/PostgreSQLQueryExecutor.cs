/*
 * Runs one query per call on a new Npgsql connection: it opens the connection, builds the command
 * with a 14400-second (four-hour) timeout, and awaits the caller's delegate, disposing command and
 * connection after the delegate's task finishes.
 */
using System;
using System.Data.Common;
using System.Threading.Tasks;
using Npgsql;
using PostgreSQLBackup.Services.Interfaces;

namespace PostgreSQLBackup.Services
{
    public class PostgreSQLQueryExecutor : IPostgreSQLQueryExecutor
    {
        private const int DefaultTimeout = 14400;

        public async Task<TResult> ExecutePostgresCommandAsync<TResult>(
            string connectionString,
            string query,
            Func<NpgsqlCommand, Task<TResult>> executeCommand,
            System.Threading.CancellationToken cancellationToken)
        {
            using var connection = new NpgsqlConnection(connectionString);
            await connection.OpenAsync(cancellationToken);

            using var command = new NpgsqlCommand(query, connection);
            command.CommandTimeout = DefaultTimeout;
            // The cancellation token here covers only opening; the delegate must pass it on
            // itself.
            return await executeCommand(command);
        }
    }
}
