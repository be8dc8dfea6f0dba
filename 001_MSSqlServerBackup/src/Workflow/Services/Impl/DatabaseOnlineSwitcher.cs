/*
 * Brings a SQL Server database online by running ALTER DATABASE ... SET ONLINE against master,
 * using the connection string of an SMO server connection. Recognised SQL errors are mapped to the
 * project's login, server-unreachable and database-not-found exceptions. Any other SQL error is
 * logged and rethrown unchanged.
 */
using CoreStructure.MSSqlServerBackup;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using NLog;
using Microsoft.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace MSSqlServerBackup.Workflow.Services.Impl;

public class DatabaseOnlineSwitcher : IDatabaseOnlineSwitcher
{
    private const string MasterDatabaseName = "master";

    private readonly IServerConnector _serverConnector;
    private readonly ISqlServerQueryExecutor _sqlServerQueryExecutor;
    private readonly ILogger _logger;

    public DatabaseOnlineSwitcher(IServerConnector serverConnector, ISqlServerQueryExecutor sqlServerQueryExecutor,
        ILogger logger)
    {
        _serverConnector = serverConnector;
        _sqlServerQueryExecutor = sqlServerQueryExecutor;
        _logger = logger;
    }

    public async Task BringOnline(ServerConnectionInfo connectionInfo, string databaseName,
        CancellationToken cancellationToken)
    {
        // The SMO connection is used only to get its connection string; the command itself runs
        // through the query executor.
        Server server = _serverConnector.ConnectToServer(connectionInfo);

        _logger.Info("{message} {serverName} {databaseName} {authenticationType}", "Setting database online",
            connectionInfo.SelectedServer, databaseName, connectionInfo.AuthenticationType);

        try
        {
            // The database name goes in as the @db parameter and is wrapped by QUOTENAME inside
            // the batch, so it is not concatenated into the C# string; sp_executesql runs the
            // built statement. Example: the name my]db becomes [my]]db].
            await _sqlServerQueryExecutor.ExecuteSqlCommandAsync(server.ConnectionContext.ConnectionString,
                MasterDatabaseName,
                $"DECLARE @sql NVARCHAR(MAX) = N'ALTER DATABASE ' + QUOTENAME(@db) + N' SET ONLINE';" +
                " EXEC sp_executesql @sql;",
                async (command) =>
                {
                    command.Parameters.Add(new SqlParameter("@db", databaseName));

                    return await command.ExecuteNonQueryAsync(cancellationToken);
                },
                cancellationToken);
        }
        catch (SqlException sqlException)
        {
            // Throws a translated exception when the error is recognised; only if this returns
            // does throw rethrow the original SqlException.
            TranslateAndLogConnectionException(connectionInfo, databaseName, sqlException);

            throw;
        }
    }

    private void TranslateAndLogConnectionException(ServerConnectionInfo connectionInfo, string databaseName,
        SqlException sqlException)
    {
        // Checks run in order, so an error matching several of them gets the first mapping:
        // credentials, then server access, then database.
        if (SqlExceptionChecker.IsInvalidLoginCredentialsError(sqlException))
        {
            throw new Exceptions.SqlServerAuthenticationException(sqlException);
        }

        if (SqlExceptionChecker.IsServerNotFoundOrNotAccessibleError(sqlException))
        {
            throw new Exceptions.ServerConectionFailedException(connectionInfo.SelectedServer, sqlException);
        }

        if (SqlExceptionChecker.IsDatabaseNotFoundOrAccessDeniedError(sqlException))
        {
            // This mapped exception is built from the server and database names only; the
            // SqlException is not passed to it.
            throw new Exceptions.DatabaseNotFoundException(connectionInfo.SelectedServer, databaseName);
        }

        // If none of expected conditions fullfield, just leave unobvious exception
        _logger.Error(sqlException, "{message} {serverName} {databaseName} {authenticationType}",
            "Failed to set database online", connectionInfo.SelectedServer, databaseName,
            connectionInfo.AuthenticationType);
    }
}
