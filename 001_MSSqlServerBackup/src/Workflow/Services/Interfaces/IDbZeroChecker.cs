/*
 * Asynchronously answers the zero-database check for one named database on a connected SMO server.
 */
using Microsoft.SqlServer.Management.Smo;
using System.Threading;
using System.Threading.Tasks;

namespace MSSqlServerBackup.Workflow.Services.Interfaces;

public interface IDbZeroChecker
{
    Task<bool> IsZeroDatabase(string databaseName, Server server, string processId, CancellationToken cancellationToken);
}
