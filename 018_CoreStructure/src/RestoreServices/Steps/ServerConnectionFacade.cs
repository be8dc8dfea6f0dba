/*
 * Carries connection details for either a SQL Server or a PostgreSQL server; each constructor sets
 * one kind and leaves the other null.
 */
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.MSSqlServerBackup;
using Helpers;

namespace CoreStructure.RestoreServices.Steps
{
    public class ServerConnectionFacade
    {
        public ServerConnectionInfo ServerConnectionInfo { get; set; }
        public PostgresServerConnectionInfo PostgresServerConnectionInfo { get; set; }

        public ServerConnectionFacade(ServerConnectionInfo connectionInfo)
        {
            ServerConnectionInfo = connectionInfo;
	        PostgresServerConnectionInfo = null;
        }

        /// <summary>
        /// Callers can test which property is non-null to tell the server kind apart.
        /// </summary>
        public ServerConnectionFacade(PostgresServerConnectionInfo postgresServerConnection)
        {
	        PostgresServerConnectionInfo = postgresServerConnection;
	        ServerConnectionInfo = null;
        }
    }
}
