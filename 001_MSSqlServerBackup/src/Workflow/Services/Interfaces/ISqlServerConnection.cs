/*
 * Declares an asynchronous, cancellable connection to SQL Server from connection info that yields
 * no value.
 */
using CoreStructure.MSSqlServerBackup;
using System.Threading;
using System.Threading.Tasks;

namespace MSSqlServerBackup.Workflow.Services.Interfaces;

public interface ISqlServerConnection
{
    Task ConnectToSqlServer(ServerConnectionInfo serverConnectionInfo, CancellationToken cancellationToken);
}
