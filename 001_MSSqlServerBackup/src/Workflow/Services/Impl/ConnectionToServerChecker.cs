/*
 * Runs the server connection check step of a database backup and reports its progress to the
 * multi-database task monitor. CheckConnection announces the start and delegates to
 * PerformConnectionToServer, which picks the SQL Server or PostgreSQL connector by the server's
 * DBMS type. On success it announces the finalize action. Any failure is reported to the monitor
 * as a finished-with-errors state and rethrown wrapped in a DatabaseBackupException, whose reason
 * the workflow error handler later records.
 */
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.MSSqlServerBackup;
using static CoreStructure.MultiBackupTask.State.Model.BackupAction.ActionType;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.PostgreSQLBackup.Backup;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using MSSqlServerBackup.Workflow.Steps;
using NLog;
using RsyncCommunication;
using System;
using System.Threading;
using System.Threading.Tasks;
using WorkflowCore.Models;
using DatabaseBackupException = MSSqlServerBackup.Workflow.Steps.DatabaseBackupException;

namespace MSSqlServerBackup.Workflow.Services.Impl;

public class ConnectionToServerChecker : IServerConnectionChecker
{
    private readonly ISqlServerConnection _sqlServerConnection;
    private readonly IPostgreSQLServerConnectionChecker _postgreSQLServerConnection;
    private readonly ILogger _logger;

    public ConnectionToServerChecker(ISqlServerConnection sqlServerConnection,
        IPostgreSQLServerConnectionChecker postgreSQLServerConnection, ILogger logger)
    {
        _sqlServerConnection = sqlServerConnection;
        _postgreSQLServerConnection = postgreSQLServerConnection;
        _logger = logger;
    }

    public async Task<ExecutionResult> CheckConnection(ServerConnectionInfo serverConnectionInfo,
        ApiControllers.ServerInfo serverMultiTaskModel, PostgresConfigApiModel postgresConfig,
        CoreStructure.MultiDatabaseBackupTaskStateMonitor monitor, CancellationToken cancellationToken)
    {
        // Sent before connecting, so a failed check still has a matching start event on the
        // monitor.
        monitor.StateChanged(new CheckingServerConnectionStarted(monitor.MultiTaskActionsItemId));
        try
        {
            await PerformConnectionToServer(serverConnectionInfo, serverMultiTaskModel, postgresConfig,
                cancellationToken);
        }
        catch (UploadCancelledByUserException ex)
        {
            // A user cancellation is still reported to the monitor as an error outcome, but it is
            // rethrown with the CLEANUP reason rather than ERROR.
            SendError(monitor, BackupExceptionHandler.DecideIssueReasonForException(ex));

            throw new DatabaseBackupException(BackupEvent.CLEANUP, ex);
        }
        catch (Exception ex)
        {
            // Any other exception is reported the same way and rethrown with the ERROR reason,
            // keeping the original as the inner exception.
            SendError(monitor, BackupExceptionHandler.DecideIssueReasonForException(ex));

            throw new DatabaseBackupException(BackupEvent.ERROR, ex);
        }

        // Reached only when the connection succeeded; it marks the move to the finalize action.
        monitor.StateChanged(new NewActionStarted(TypeName.FINALIZE, monitor.MultiTaskActionsItemId));

        return await Task.FromResult(ExecutionResult.Next());
    }

    /// <summary>
    /// Wraps the chosen issue reason in an Error status outcome and only notifies the monitor;
    /// throwing is left to the caller.
    /// </summary>
    private void SendError(CoreStructure.MultiDatabaseBackupTaskStateMonitor monitor,
        CoreStructure.MultiTaskTransferInformation.Model.StateEvent.IssueReason reason)
    {
        monitor.StateChanged(new CheckingServerConnectionFinishedWithErrors(
            monitor.MultiTaskActionsItemId,
            new ApiControllers.StatusOutcome(ApiControllers.Status.StatusOutcome.Error, reason)));
    }

    public async Task<ExecutionResult> PerformConnectionToServer(ServerConnectionInfo serverConnectionInfo,
        ApiControllers.ServerInfo serverMultiTaskModel, PostgresConfigApiModel postgresConfig,
        CancellationToken cancellationToken)
    {
        // Only SqlServer and Postgres have a case; any other DbmsType value falls through without
        // connecting and still returns Next.
        switch (serverMultiTaskModel.DbmsType)
        {
            case CoreStructure.ApiContracts.ApiRequests.MultiDbTask.DbmsType.SqlServer:
                await _sqlServerConnection.ConnectToSqlServer(serverConnectionInfo, cancellationToken);
                break;

            case CoreStructure.ApiContracts.ApiRequests.MultiDbTask.DbmsType.Postgres:
                // The PostgreSQL connector also needs the server model and the Postgres config,
                // bundled into a PostgresBackupAdditionalInfo.
                await _postgreSQLServerConnection.ConnectToServer(serverConnectionInfo,
                    new PostgresBackupAdditionalInfo(serverMultiTaskModel, postgresConfig), cancellationToken);
                break;
        }

        return await Task.FromResult(ExecutionResult.Next());
    }
}
