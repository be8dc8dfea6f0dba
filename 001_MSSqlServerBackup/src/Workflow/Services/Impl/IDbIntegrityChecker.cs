using CoreStructure.Database.Remote;
using Microsoft.SqlServer.Management.Smo;
using NLog;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MultiDatabaseBackup;
using MSSqlServerBackup.Exceptions;
using MSSqlServerBackup.Workflow.State;

namespace MSSqlServerBackup.Workflow.Services.Impl
{
    public interface IDbIntegrityChecker
    {
        /// <summary>
        /// Runs a database integrity check on the named database through the given server.
        /// </summary>
        Task CheckIntegrity(string databaseName, Server server, string processId, CancellationToken cancellationToken);
    }
}
