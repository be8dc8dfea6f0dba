/*
 * Runs a DBCC CHECKDB integrity check on one database over an existing SMO server's connection
 * string, and logs when the check completes.
 */
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using MSSqlServerBackup.Workflow.Services.Constants;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using NLog;
using System.Threading;
using System.Threading.Tasks;
using System;
using Microsoft.Data.SqlClient;

namespace MSSqlServerBackup.Workflow.Services.Impl
{
    public class DbIntegrityChecker : IDbIntegrityChecker
    {
        private readonly ILogger _logger;
        private readonly ISqlServerQueryExecutor _sqlServerQueryExecutor;

        public DbIntegrityChecker(ILogger logger, ISqlServerQueryExecutor sqlServerQueryExecutor)
        {
            _logger = logger;
            _sqlServerQueryExecutor = sqlServerQueryExecutor;
        }

        public async Task CheckIntegrity(string databaseName, Server server, string processId,
            CancellationToken cancellationToken)
        {
            // The query built by SqlServerQueriesProvider names the database, and null is passed
            // for the executor's database argument. Errors and cancellation propagate to the
            // caller, so the success log below runs only after the check has completed without an
            // exception.
            await _sqlServerQueryExecutor.ExecuteSqlCommandAsync(server.ConnectionContext.ConnectionString,
                null,
                SqlServerQueriesProvider.BuildDBCCCheckQuery(databaseName),
                async (command) =>
                {
                    await command.ExecuteNonQueryAsync(cancellationToken);
                    return Task.CompletedTask;
                },
                cancellationToken);

            _logger.Info("{message} {databaseName} {processId}", "DBCC CHECKDB completed successfully",
                databaseName, processId);
        }
    }
}
