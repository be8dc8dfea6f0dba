/*
 * Checks that a PostgreSQL server is reachable with the given login by asking the info provider
 * for its database names. The address and port come from the Postgres-specific info, and the
 * credentials come from the server connection info. The call only logs and then probes, and any
 * exception from the provider reaches the caller unchanged.
 */
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.PostgreSQLBackup;
using CoreStructure.PostgreSQLBackup.Backup;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using NLog;

namespace MSSqlServerBackup.Workflow.Services.Impl;

public class PostgreSQLServerConnectionChecker : IPostgreSQLServerConnectionChecker
{
    private readonly ICredentialsStore _credentialsStore;
    private readonly IPostgresInfoProvider _postgresInfoProvider;
    private readonly ILogger _logger;

    public PostgreSQLServerConnectionChecker(ICredentialsStore credentialsStore, IPostgresInfoProvider postgresInfoProvider, ILogger logger)
    {
        _credentialsStore = credentialsStore;
        _postgresInfoProvider = postgresInfoProvider;
        _logger = logger;
    }

    public async Task ConnectToServer(ServerConnectionInfo serverConnectionInfo, PostgresBackupAdditionalInfo postgresBackupInfo, CancellationToken cancellationToken)
    {
        _logger.Info("{message} {serverName}", "Trying to connect to PostgreSQL server", postgresBackupInfo.Address);

        // The returned names are discarded. The check succeeds when this call completes without
        // throwing.
        await _postgresInfoProvider.GetDatabaseNames(postgresBackupInfo.Address, postgresBackupInfo.Port, serverConnectionInfo.Login, serverConnectionInfo.Password, cancellationToken);
    }
}
