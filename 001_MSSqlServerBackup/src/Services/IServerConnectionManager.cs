using System.Threading;
using System.Threading.Tasks;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using Microsoft.SqlServer.Management.Smo;

namespace MSSqlServerBackup.Services;

public interface IServerConnectionManager
{
    /// <summary>
    /// Creates server connection and fetches the database from the server.
    /// </summary>
    Task<(Server, Database)> FetchDatabasesNamesFromServer(
        IDatabaseBackupTask taskConfiguration, CancellationToken cancellationToken
    );
}
