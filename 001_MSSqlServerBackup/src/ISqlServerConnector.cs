using Microsoft.SqlServer.Management.Smo;
using MSSqlServerBackup.Workflow.Services.Impl;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MSSqlServerBackup;

namespace MSSqlServerBackup
{
    /// <summary>
    /// The task, named-server and credential overloads all return an SMO Server; call Init before
    /// connecting.
    /// </summary>
    public interface ISqlServerConnector
    {
        /// <summary>
        /// Method is establishing connection with the server given in the task taskConfiguration.
        /// </summary>
        /// <param name="task"> Task data from taskCollection.xml.</param>
        /// <returns> Server object.</returns>
        Server ConnectToServer(IDatabaseBackupTask task);

        ///<summary>
        /// Method is establishing connection with the server with sql authentication.
        ///</summary>
        ///<param name="serverName"> Server name.</param>
        ///<param name="userName"> Login used by client for authenticating.</param>
        ///<param name="password"> Password used by client for authenticating.</param>
        ///<param name="noPooledConnection"> If true does not pool connections.</param>
        Server ConnectToServer(string serverName, string userName, string password, bool noPooledConnection = false);

        ///<summary>
        /// Method is establishing connection with the server.
        ///</summary>
        ///<param name="serverName"> Server name.</param>
        ///<param name="noPooledConnection"> If true does not pool connections.</param>
        Server ConnectToServer(string serverName, bool noPooledConnection = false);

        /// <summary>
        /// One-time setup called before the connect methods.
        /// </summary>
        void Init();
    }
}
