/*
 * Opens a SQL Server connection, optionally switches to a named database, and runs a
 * caller-supplied function on a command for the query. The connection and command are disposed
 * once that function's task completes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;
using MSSqlServerBackup.Workflow.Services.Interfaces;

namespace MSSqlServerBackup.Workflow.Services.Impl;

public class SqlServerQueryExecutor : ISqlServerQueryExecutor
{
    /// <summary>
    /// In seconds, as SqlCommand.CommandTimeout expects, so 14400 is four hours.
    /// </summary>
    private const int DefaultTimeout = 14400;
    public async Task<TResult> ExecuteSqlCommandAsync<TResult>(string connectionString, string? databaseName, string query, Func<SqlCommand, Task<TResult>> executeCommand, CancellationToken cancellationToken)
    {
        using var connection = new SqlConnection(connectionString);
        await connection.OpenAsync(cancellationToken);
        // A null or empty name leaves the connection on the database its connection string
        // selects.
        if (!string.IsNullOrEmpty(databaseName))
        {
            connection.ChangeDatabase(databaseName);
        }
        using var command = new SqlCommand(query, connection);
        command.CommandTimeout = DefaultTimeout;
        // The result is awaited inside the using scope, so the callback must finish all work with
        // the command before its task completes.
        return await executeCommand(command);
    }
}
