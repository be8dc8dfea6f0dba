/*
 * Declares an asynchronous, cancellable connection check that returns a WorkflowCore execution
 * result. It takes generic connection info, the multi-task server model, a PostgreSQL
 * configuration and the state monitor of the multi-database backup task.
 */
using CoreStructure;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using WorkflowCore.Models;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.SqlServer.Management.Common;
using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.Management.Smo;
using MSSqlServerBackup.Exceptions;
using System.Diagnostics.CodeAnalysis;
using NLog;
using ApiControllers;

namespace MSSqlServerBackup.Workflow.Services.Interfaces;

public interface IServerConnectionChecker
{
    Task<ExecutionResult> CheckConnection(
        ServerConnectionInfo serverConnectionInfo,
        ServerInfo serverMultiTaskModel,
        PostgresConfigApiModel postgresConfig,
        MultiDatabaseBackupTaskStateMonitor monitor,
        CancellationToken cancellationToken
    );
}
