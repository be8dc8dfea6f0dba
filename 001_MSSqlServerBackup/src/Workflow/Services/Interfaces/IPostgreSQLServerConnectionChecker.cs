/*
 * Declares an asynchronous, cancellable connection attempt to PostgreSQL from generic connection
 * info plus PostgreSQL-specific backup settings.
 */
using CoreStructure.MSSqlServerBackup;
using CoreStructure.PostgreSQLBackup.Backup;
using System.Threading;
using System.Threading.Tasks;
namespace MSSqlServerBackup.Workflow.Services.Interfaces;

public interface IPostgreSQLServerConnectionChecker
{
    Task ConnectToServer(ServerConnectionInfo serverConnectionInfo, PostgresBackupAdditionalInfo postgresBackupInfo, CancellationToken cancellationToken);
}
