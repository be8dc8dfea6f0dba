/*
 * Decides whether a SQL Server database holds no user tables or views by counting them through the
 * query executor. IsZeroDatabase logs the outcome with the process id. It wraps any failure from
 * the check in DbIsZeroCheckException, and ExecuteIsZeroMsSqlDatabaseCheck runs the count and
 * returns whether it is zero.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.Management.Smo;
using MSSqlServerBackup.Exceptions;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using NLog;

namespace MSSqlServerBackup.Workflow.Services.Impl;

public class SqlServerIsZeroDbChecker : IDbZeroChecker
{
    private readonly ILogger _logger;
    private readonly ISqlServerQueryExecutor _sqlServerQueryExecutor;

    public SqlServerIsZeroDbChecker(ILogger logger, ISqlServerQueryExecutor sqlServerQueryExecutor)
    {
        _logger = logger;
        _sqlServerQueryExecutor = sqlServerQueryExecutor;
    }

    /// <summary>
    /// Every exception is logged and rethrown as DbIsZeroCheckException, including one caused by
    /// cancellation.
    /// </summary>
    public async Task<bool> IsZeroDatabase(string databaseName, Server server, string? processId, CancellationToken cancellationToken)
    {
        try
        {
            bool result = await ExecuteIsZeroMsSqlDatabaseCheck(databaseName, server, cancellationToken);
            _logger.Info("{message} {databaseName} {processId}", "Executed MSSQL IsZero database check", databaseName, processId);
            return result;
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "{message} {databaseName} {processId}", "Error during MSSQL IsZero database check", databaseName, processId);
            throw new DbIsZeroCheckException(ex);
        }
    }

    /// <summary>
    /// Runs against the named database using the server's connection string. Objects of type U and
    /// V outside the sys and information_schema schemas are counted. For example, a database with
    /// only stored procedures counts 0 and gives true.
    /// </summary>
    public async Task<bool> ExecuteIsZeroMsSqlDatabaseCheck(string databaseName, Server server, CancellationToken cancellationToken)
    {
        return await _sqlServerQueryExecutor.ExecuteSqlCommandAsync(
            server.ConnectionContext.ConnectionString,
            databaseName,
            """
                    SELECT COUNT(*) AS UserObjectCount
                    FROM sys.objects o
                    JOIN sys.schemas s ON o.schema_id = s.schema_id
                    WHERE s.name NOT IN ('sys', 'information_schema')
                      AND o.type IN ('U', 'V')
            """,
            async command =>
            {
                // COUNT(*) returns an int in SQL Server, so the boxed scalar unboxes directly to
                // int.
                var result = (int)await command.ExecuteScalarAsync(cancellationToken);
                return result == 0;
            },
            cancellationToken);
    }
}
