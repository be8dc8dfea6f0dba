/*
 * Opens a connection to SQL Server through SMO and turns failures into the workflow's own
 * exceptions. The connector builds the Server object first. On a ConnectionFailureException, a
 * second Server from RetryServerConnectionOnCertError gets one more attempt. The outer catch then
 * maps whatever escaped, including exceptions thrown from the retry path. Cancellation takes
 * precedence, then a SqlException two levels deep is classified, and anything else is rethrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.MSSqlServerBackup;
using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using MSSqlServerBackup.Exceptions;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using NLog;
using RsyncCommunication;

namespace MSSqlServerBackup.Workflow.Services.Impl;

public class SqlServerConnection : ISqlServerConnection
{
    private readonly IServerConnector _serverConnector;
    private readonly ILogger _logger;

    public SqlServerConnection(IServerConnector serverConnector, ILogger logger)
    {
        _serverConnector = serverConnector;
        _logger = logger;
    }

    public async Task ConnectToSqlServer(ServerConnectionInfo serverConnectionInfo, CancellationToken cancellationToken)
    {
        _logger.Info("{message} {serverName}", "Trying to connect to SqlServer", serverConnectionInfo.SelectedServer);

        try
        {
            Server server = _serverConnector.ConnectToServer(serverConnectionInfo);

            try
            {
                await Task.Run(() => server.ConnectionContext.Connect(), cancellationToken);

                server.ConnectionContext.Connect();
            }
            catch (ConnectionFailureException ex)
            {
                // If the retry also fails, the thrown exception wraps the first failure, ex, and
                // not the second one.
                server = _serverConnector.RetryServerConnectionOnCertError(serverConnectionInfo, ex);

                try
                {
                    await Task.Run(() => server.ConnectionContext.Connect(), cancellationToken);
                }
                catch (ConnectionFailureException)
                {
                    throw new ServerConectionFailedException(serverConnectionInfo.SelectedServer, ex);
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure after cancellation was requested becomes UploadCancelledByUserException,
            // whatever its actual cause.
            if (cancellationToken.IsCancellationRequested)
            {
                throw new UploadCancelledByUserException();
            }

            // Only a SqlException at exactly InnerException.InnerException is classified.
            // Certificate problems are checked before bad credentials, and any other SqlException
            // becomes a connection failure.
            Exception? inner = ex.InnerException?.InnerException;
            if (inner is SqlException sqlException)
            {
                if (SqlExceptionChecker.IsCertificateValidityOrValidationError(sqlException))
                {
                    throw new ServerConnectionCertificateException(serverConnectionInfo.SelectedServer, ex);
                }

                if (SqlExceptionChecker.IsInvalidLoginCredentialsError(sqlException))
                {
                    throw new SqlServerAuthenticationException(ex);
                }

                throw new ServerConectionFailedException(serverConnectionInfo.SelectedServer, ex.InnerException);
            }

            // A bare rethrow keeps the original exception and its stack trace.
            throw;
        }
    }
}
