using CoreStructure.PostgreSQLBackup.Backup;
using System.Threading;
using System.Threading.Tasks;

namespace MSSqlServerBackup.Workflow.Services.Interfaces;

public interface IDbPostgresZeroChecker
{
    /// <summary>
    /// Returns true if the PostgreSQL <paramref name="databaseName"/> database contains no user objects.
    /// </summary>
    Task<bool> IsZeroDatabase(string databaseName, long? credentialsId, PostgresBackupAdditionalInfo postgresBackupInfo, string processId, CancellationToken cancellationToken);
}
