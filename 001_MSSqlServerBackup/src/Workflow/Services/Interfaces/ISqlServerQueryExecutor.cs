/*
 * Runs one query against a named database through a connection string. It passes a SqlCommand to a
 * caller-supplied delegate, which executes the command and produces the typed result.
 */
using Microsoft.Data.SqlClient;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace MSSqlServerBackup.Workflow.Services.Interfaces;

public interface ISqlServerQueryExecutor
{
    Task<TResult> ExecuteSqlCommandAsync<TResult>(
        string connectionString,
        string databaseName,
        string query,
        Func<SqlCommand, Task<TResult>> executeCommand,
        CancellationToken cancellationToken);
}
