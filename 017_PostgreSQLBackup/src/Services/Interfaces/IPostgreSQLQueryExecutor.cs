/*
 * Contract for running one query on its own connection, leaving execution and result reading to
 * the caller's delegate.
 */
using System;
using System.Threading.Tasks;
using Npgsql;

namespace PostgreSQLBackup.Services.Interfaces
{
    public interface IPostgreSQLQueryExecutor
    {
        Task<TResult> ExecutePostgresCommandAsync<TResult>(string connectionString, string query, Func<NpgsqlCommand, Task<TResult>> executeCommand,
            System.Threading.CancellationToken cancellationToken);
    }
}
