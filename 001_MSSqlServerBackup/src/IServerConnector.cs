using System;
using Microsoft.SqlServer.Management.Smo;
using MSSqlServerBackup.Workflow.Services.Impl;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MSSqlServerBackup;

namespace MSSqlServerBackup
{
    /// <summary>
    /// Interface responsible for managing connections to SQL Server.
    /// </summary>
    public interface IServerConnector
    {
        /// <summary>
        /// Method that connects to the server using task backup configuration.
        /// </summary>
        ///  <param name="task"> Task data from taskCollection.xml.</param>
        /// <returns> Microsoft.SqlServer.Management.Smo.Server object. </returns>
        Server ConnectToServer(IDatabaseBackupTask task);

        /// <summary>
        /// Method that connects to the server using server connection data.
        /// </summary>
        ///  <param name="serverConnectionInfo"> Object that contains connection string and other server connection data.</param>
        /// <returns> Microsoft.SqlServer.Management.Smo.Server object. </returns>
        Server ConnectToServer(ServerConnectionInfo serverConnectionInfo);

        /// <summary>
        /// Method that connects to the server using task backup configuration after server certificate exception.
        /// </summary>
        ///  <param name="taskConfiguration"> Task data from taskCollection.xml.</param>
        /// <returns>Server object.</returns>
        Server RetryServerConnectionOnCertError(IDatabaseBackupTask taskConfiguration, Exception ex);

        /// <summary>
        /// Method that connects to the server using server connection data after server certificate exception.
        /// </summary>
        ///  <param name="sqlConnectionInfo"> Data that contains sql connection string.</param>
        /// <returns>Server object.</returns>
        Server RetryServerConnectionOnCertError(ServerConnectionInfo sqlConnectionInfo, Exception ex);

        /// <summary>
        /// Method that connects to the server using task backup configuration with forced encryption.
        /// </summary>
        ///  <param name="taskConfiguration"> Task data from taskCollection.xml.</param>
        /// <returns> Microsoft.SqlServer.Management.Smo.Server object. </returns>
        Server RetryServerConnectionForceEncryption(IDatabaseBackupTask taskConfiguration);
    }
}
