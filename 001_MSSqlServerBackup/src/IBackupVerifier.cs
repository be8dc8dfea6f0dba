using Microsoft.SqlServer.Management.Smo;
using System.Threading;
using System.Threading.Tasks;
using MSSqlServerBackup.Workflow.Services.Impl;

namespace MSSqlServerBackup
{
    /// <summary>
    /// Checks a finished dump file against the server that produced it.
    /// </summary>
    public interface IBackupVerifier
    {
        /// <summary>
        /// Asynchronously verifies dump file
        /// </summary>
        /// <param name="dumpFilePath">Path to the file</param>
        /// <param name="server">Server</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <param name="processId">Backup process identifier.</param>
        Task Verify(string dumpFilePath, Server server, string processId, CancellationToken cancellationToken);
    }
}
