/*
 * Connects to the SQL Server named in a backup task and resolves the task's database on it,
 * returning both together. FetchDatabasesNamesFromServer connects, then configures the connection:
 * it rejects a null server, sets four-hour connect and statement timeouts, and for Windows
 * authentication attempts a permission fix whose failures are only logged. It then validates the
 * database name. If that fails with a ConnectionFailureException, it reconnects once through
 * RetryServerConnectionOnCertError, configures the new server the same way and validates again. A
 * second connection failure is wrapped in ServerConectionFailedException.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using MSSqlServerBackup.Exceptions;
using MSSqlServerBackup.MSSqlServerDbFacade;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using AuthenticationType = CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.AuthenticationType;
using NLog;

namespace MSSqlServerBackup.Services
{
    public class ServerConnectionManager : IServerConnectionManager
    {
        private readonly IServerConnector _serverConnector;
        private readonly IDatabaseProvider _databaseProvider;
        private readonly IMsSqlServerPermissionFixer _permissionFixer;
        private readonly IDatabaseInfoProvider _databaseInfoProvider;
        private readonly ILogger _logger;
        
        //we would like to be sure that expired connection from client will never appear here
        const int ServerConnectionTimeout = 60 * 60 * 4;

        public ServerConnectionManager(IServerConnector serverConnector,
            IDatabaseProvider databaseProvider, IDatabaseInfoProvider databaseInfoProvider,
            IMsSqlServerPermissionFixer permissionFixer, ILogger logger)
        {
            _serverConnector = serverConnector;
            _databaseProvider = databaseProvider;
            _databaseInfoProvider = databaseInfoProvider;
            _permissionFixer = permissionFixer;
            _logger = logger;
        }
        
        public async Task<(Server, Database)> FetchDatabasesNamesFromServer(IDatabaseBackupTask taskConfiguration,
            CancellationToken cancellationToken)
        {
            // The connector may return null; ConfigureConnectionToServer turns that into
            // ServerConectionFailedException before any use of the server.
            Server server = _serverConnector.ConnectToServer(taskConfiguration);
            await ConfigureConnectionToServer(taskConfiguration, server, cancellationToken);
            
            Database database;
            
            try
            {
                database = await _databaseProvider.ValidateDatabaseNamesExistenceOnServer(server,
                    taskConfiguration.DatabaseName, _databaseInfoProvider, cancellationToken);
            }
            catch (ConnectionFailureException ex)
            {
                // Only ConnectionFailureException triggers the retry; other exceptions from
                // validation propagate unchanged.
                server = _serverConnector.RetryServerConnectionOnCertError(taskConfiguration, ex);

                await ConfigureConnectionToServer(taskConfiguration, server, cancellationToken);
                try
                {
                    database = await _databaseProvider.ValidateDatabaseNamesExistenceOnServer(server,
                        taskConfiguration.DatabaseName, _databaseInfoProvider, cancellationToken);
                }
                catch (ConnectionFailureException)
                {
                    // The wrapped exception is the first failure, ex; the second
                    // ConnectionFailureException is discarded.
                    throw new ServerConectionFailedException(taskConfiguration.Server, ex);
                }
            }
            return (server, database);
        }

        private async Task ConfigureConnectionToServer(IDatabaseBackupTask taskConfiguration, Server server,
            CancellationToken cancellationToken)
        {
            ValidateServer(taskConfiguration, server);
            SetupServerConnectionTimeout(server);

            // SQL logins skip the permission fix; only Windows authentication runs it.
            if (taskConfiguration.AuthenticationType != AuthenticationType.WindowsNT)
                return;
            
            await TryToFixPermissions(server, cancellationToken);
        }
        
        private static void ValidateServer(IDatabaseBackupTask taskConfiguration, Server server)
        {
            if (server == null)
            {
                throw new ServerConectionFailedException(taskConfiguration.Server);
            }
        }
        
        private static void SetupServerConnectionTimeout(Server server)
        {
            server.ConnectionContext.ConnectTimeout = ServerConnectionTimeout;
            server.ConnectionContext.StatementTimeout = ServerConnectionTimeout;
        }
        
        private async Task TryToFixPermissions(Server server, CancellationToken cancellationToken)
        {
            _logger.Trace("{message}", "Starting adding permissions to dump database");
            try
            {
                //ten await tutaj jest potrzebny, bo inaczej wywalimy bloka using serveru, ktory jest possiadany w srodku
                await TaskWithCancellationTokenRunner.RunTaskWithCancellationToken(Task.Run(() =>
                    _permissionFixer.FixPermissions(server)), cancellationToken);

            }
#pragma warning disable 168
            catch (Exception ex)
#pragma warning restore 168
            {
                // Every exception is swallowed here, including one raised for cancellation, so the
                // backup continues on the connection without the added permissions.
                _logger.Warn(ex, "{message}", "Error when adding permission to do backup");
            }
        }
    }
}
