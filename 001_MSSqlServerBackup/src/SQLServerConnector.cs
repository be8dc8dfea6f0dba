/*
 * Builds SMO Server objects from a backup task or from connection info. It uses Windows
 * authentication or a login and password, and applies the profile's trust-server-certificate
 * setting, treating null as false. Every overload ends in ConnectToServer(ServerConnection), which
 * wraps the connection in a new Server. The retry methods build a fresh Server the same way and
 * then change its connection context. One trusts the server certificate when a certificate error
 * appears anywhere in the exception chain. The other forces an encrypted connection with a trusted
 * certificate.
 */
namespace MSSqlServerBackup
{
    using System;
    using Microsoft.SqlServer.Management.Common;
    using Microsoft.SqlServer.Management.Smo;
    using Microsoft.SqlServer.Management.Smo.Agent;
    using CoreStructure.Configuration;
    using CoreStructure.FunctionalSubsystems.DatabaseBackup;
    using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
    using AuthenticationType = CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.AuthenticationType;
    using NLog;

    public class SQLServerConnector : ISqlServerConnector, IServerConnector
    {
        private readonly ILogger _logger;
        private readonly ProfileConfiguration _profileConfiguration;

        public SQLServerConnector(ILogger logger, ProfileConfiguration profileConfiguration)
        {
            _logger = logger;
            _profileConfiguration = profileConfiguration;
        }

        public Server ConnectToServer(IDatabaseBackupTask task)
        {
            if (task == null)
            {
                throw new ArgumentNullException(nameof(task));
            }

            // WindowsNT ignores Login and Password. FullServerName is preferred and Server is used
            // only when it is null.
            if (task.AuthenticationType == AuthenticationType.WindowsNT)
            {
                return ConnectToServer(task.FullServerName ?? task.Server, false);
            }
            else
            {
                // noPooledConnection is left at false here, so both task paths use pooled
                // connections.
                return ConnectToServer(task.FullServerName ?? task.Server, task.Login, task.Password);
            }
        }

        public Server ConnectToServer(string serverName, string userName, string password, bool noPooledConnection = false)
        {
            ServerConnection serverConnection = new ServerConnection(serverName, userName, password);
            // A null profile setting counts as false, so the certificate is not trusted unless the
            // profile says so.
            serverConnection.TrustServerCertificate = _profileConfiguration.UseTrustServerCertificate ?? false;
            serverConnection.NonPooledConnection = noPooledConnection;

            return ConnectToServer(serverConnection);
        }

        public Server ConnectToServer(string serverName, bool noPooledConnection = false)
        {
            // The name-only ServerConnection constructor uses integrated Windows authentication.
            ServerConnection serverConnection = new ServerConnection(serverName);
            serverConnection.TrustServerCertificate = _profileConfiguration.UseTrustServerCertificate ?? false;
            serverConnection.NonPooledConnection = noPooledConnection;

            return ConnectToServer(serverConnection);
        }

        public Server ConnectToServer(CoreStructure.MSSqlServerBackup.ServerConnectionInfo serverConnectionInfo)
        {
            // Uses SelectedServer directly, with no fallback between full and short names as the
            // task overload has.
            return serverConnectionInfo.AuthenticationType == AuthenticationType.WindowsNT
                ? ConnectToServer(serverConnectionInfo.SelectedServer)
                : ConnectToServer(serverConnectionInfo.SelectedServer, serverConnectionInfo.Login, serverConnectionInfo.Password);
        }

        /// <summary>
        /// The one retry after a failed connection: a connection refused for the server's
        /// certificate is built again trusting that certificate; any other failure is tried again
        /// as it was.
        /// </summary>
        public Server RetryServerConnectionOnCertError(IDatabaseBackupTask taskConfiguration, Exception ex)
        {
            // The Server is built anew, so its trust setting first comes from the profile. The
            // exception is only inspected and is not rethrown.
            return TrustCertificateOnCertError(ConnectToServer(taskConfiguration), ex);
        }

        public Server RetryServerConnectionOnCertError(CoreStructure.MSSqlServerBackup.ServerConnectionInfo sqlConnectionInfo, Exception ex)
        {
            return TrustCertificateOnCertError(ConnectToServer(sqlConnectionInfo), ex);
        }

        /// <summary>
        /// Sets encryption and certificate trust unconditionally, overriding the profile setting,
        /// with no exception to inspect.
        /// </summary>
        public Server RetryServerConnectionForceEncryption(IDatabaseBackupTask taskConfiguration)
        {
            Server server = ConnectToServer(taskConfiguration);
            server.ConnectionContext.EncryptConnection = true;
            server.ConnectionContext.TrustServerCertificate = true;
            return server;
        }

        private static Server TrustCertificateOnCertError(Server server, Exception ex)
        {
            // Visits the exception and every inner exception. A level that is not a SqlException
            // is passed to the checker as null. A match at any level turns trust on, and the loop
            // does not stop early.
            for (var inner = ex; inner != null; inner = inner.InnerException)
            {
                if (Workflow.Services.Impl.SqlExceptionChecker.IsCertificateValidityOrValidationError(inner as Microsoft.Data.SqlClient.SqlException))
                {
                    server.ConnectionContext.TrustServerCertificate = true;
                }
            }

            return server;
        }

        public Server ConnectToServer(ServerConnection existingConnectionCopy)
        {
            // Wraps the given connection as is, so the new Server shares its settings and state.
            return new Server(existingConnectionCopy);
        }

        public void Init()
        {
            // Creates throwaway instances of ServerConnection, Server and JobType only to log
            // their type names. Using these types makes their assemblies load when Init is called,
            // and nothing is kept afterwards.
            ServerConnection serverConnection = new ServerConnection();
            _logger.Info("{message} {typeName}", "sql server connector - loaded type", serverConnection.ToString());

            Server server = new Server();
            _logger.Info("{message} {typeName}", "sql server connector - loaded type", server.ToString());

            JobType jobType = default(JobType);
            _logger.Info("{message} {typeName}", "sql server connector - loaded type", jobType.ToString());
        }
    }
}
