/*
 * Workflow step that runs a database integrity check through SQL Server for one database in a
 * multi-database backup task. RunAsync first reads the task settings and returns Next at once when
 * the check is disabled. Otherwise it honours pending cancellation, announces the action on the
 * task's state monitor, and hands the check to IDbIntegrityChecker with an SMO Server supplied by
 * CertificateErrorRetryHandler. Each failure is reported through IErrorOrWarningSender and then
 * surfaces as a DatabaseBackupException whose Reason is UploadCancelledByTheUser, DatabaseNotFound
 * or IntegrityCheckError. The workflow must set the public properties before RunAsync runs, since
 * every path reads them.
 */
using System;
using System.Threading.Tasks;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MultiBackupTask.State;
using static CoreStructure.MultiBackupTask.State.Model.BackupAction;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using CoreStructure.MultiTaskTransferInformation.Interface;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using MSSqlServerBackup.BackupConfiguration;
using MSSqlServerBackup.Exceptions;
using MSSqlServerBackup.Workflow.Services.Impl;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using NLog;
using RsyncCommunication;
using SynchDb.DomainReposities.DatabaseBackup;
using WorkflowCore.Interface;
using WorkflowCore.Models;

namespace MSSqlServerBackup.Workflow.Steps
{
    public class Step_CheckDbIntegrity : IStepBody
    {
        private readonly ILogger _logger;
        private readonly IDbIntegrityChecker _dbIntegrityChecker;
        private readonly IWorkflowCancellation _workflowCancellation;


        private readonly IServerConnector _serverConnector;
        private readonly IBackupInformationWriterFactory _backupInformationWriterFactory;
        private readonly IDbOptionsProvider _dbOptionsProvider;
        private readonly IMultiDbRunnerProvider _multiDbRunnerProvider;
        private readonly IErrorOrWarningSender _errorOrWarningSender;
        private readonly IMultiDbTaskReadonlyRepository _multiDbTaskReadonlyRepository;

        /// <summary>
        /// Selects the state monitor and the backup information writer; its BackupTaskRemoteId
        /// picks the task runner.
        /// </summary>
        public IBackupProcessInformationState BackupInformation { get; set; }
        /// <summary>
        /// Supplies the database name and the MultiDbTaskId used to load the task settings.
        /// </summary>
        public DatabaseBackupTask CymevelBackupTask { get; set; }

        /// <summary>
        /// Identifies this transfer in every error mark and in the NewActionStarted event.
        /// </summary>
        public Guid TransferGroupId { get; set; }
        public string ProcessId { get; set; }
        /// <summary>
        /// Key under which cancellation is checked and the cancellation token is fetched.
        /// </summary>
        public string BusinessProcessKey { get; set; }


        public Step_CheckDbIntegrity(
            ILogger logger,
            IDbIntegrityChecker dbIntegrityChecker,
            IWorkflowCancellation workflowCancellation,
            IServerConnector sqlServerConnector,
            IBackupInformationWriterFactory backupInformationWriterFactory,
            IDbOptionsProvider dbOptionsProvider,
            IMultiDbRunnerProvider multiDbRunnerProvider,
            IErrorOrWarningSender errorOrWarningSender,
            IMultiDbTaskReadonlyRepository multiDbTaskReadonlyRepository)
        {
            _logger = logger;
            _dbIntegrityChecker = dbIntegrityChecker;
            _workflowCancellation = workflowCancellation;
            _serverConnector = sqlServerConnector;
            _backupInformationWriterFactory = backupInformationWriterFactory;
            _dbOptionsProvider = dbOptionsProvider;
            _multiDbRunnerProvider = multiDbRunnerProvider;
            _errorOrWarningSender = errorOrWarningSender;
            _multiDbTaskReadonlyRepository = multiDbTaskReadonlyRepository;
        }

        /// <summary>
        /// Run this step asynchronously.
        /// </summary>
        /// <param name="context">Action steps context</param>
        public async Task<ExecutionResult> RunAsync(IStepExecutionContext context)
        {
            // Catch order matters: the specific cancellation and not-found types must come before
            // the general Exception clause, which would otherwise take them.
            try
            {
                return await PerformDatabaseIntegrityCheck();
            }
            catch (UploadCancelledByUserException exc)
            {
                // A user cancellation is marked with the Cancelled action type instead of the
                // default DbIntegrityCheck.
                MarkError(IssueReason.UserCanceled, ActionType.TypeName.Cancelled);
                throw new DatabaseBackupException(BackupEvent.UploadCancelledByTheUser, exc);
            }
            catch (DatabaseNotFoundException exc)
            {
                MarkError(IssueReason.DatabaseNotFound);
                throw new DatabaseBackupException(BackupEvent.DatabaseNotFound, exc);
            }
            catch (Exception exc)
            {
                // HandleIntegrityCheckError itself throws a DatabaseBackupException, so that
                // exception is the one that leaves RunAsync.
                HandleIntegrityCheckError(exc);
                throw new DatabaseBackupException(BackupEvent.IntegrityCheckError, exc);
            }
        }

        /// <summary>
        /// Performs main logic of database integrity check via SQLserver
        /// </summary>
        private async Task<ExecutionResult> PerformDatabaseIntegrityCheck()
        {
            // The skip test runs before the cancellation check and before NewActionStarted, so a
            // disabled check emits no action event on the monitor.
            if (await ShouldSkipIntegrityCheck())
            {
                _logger.Info("{message} {processId}",
                    "Integrity check skipped",
                    ProcessId);

                return ExecutionResult.Next();
            }

            // An UploadCancelledByUserException from anywhere in the step is turned into a
            // Cancelled error mark by RunAsync.
            _workflowCancellation.PerformBackupTaskActionIfNeeded(BusinessProcessKey);

            _logger.Info("{message} {processId}",
                "Started integrity check",
                ProcessId);

            // The action start is announced before the check runs, so an error mark raised later
            // follows an open DbIntegrityCheck action.
            var state = GetTaskStateMonitor();
            state.StateChanged(new NewActionStarted(ActionType.TypeName.DbIntegrityCheck, TransferGroupId));

            await ExecuteIntegrityCheck();

            return ExecutionResult.Next();
        }

        /// <summary>
        /// Executes the actual integrity check
        /// </summary>
        private async Task ExecuteIntegrityCheck()
        {
            var databaseName = CymevelBackupTask.DatabaseName;

            _logger.Info("{message} {databaseName} {processId}",
                "Starting database integrity check",
                databaseName,
                ProcessId);

            // The delegate receives its Server from CertificateErrorRetryHandler, which is given
            // the connector and the task; the cancellation token is fetched on each invocation.
            await CertificateErrorRetryHandler.ExecuteWithRetry(async (server) =>
            {
                await _dbIntegrityChecker.CheckIntegrity(
                    databaseName,
                    server,
                    ProcessId,
                    _workflowCancellation.GetCancellationToken(BusinessProcessKey)
                );
            }, _serverConnector, CymevelBackupTask);

            _logger.Info("{message} {databaseName} {processId}",
                "Database integrity check succeeded",
                databaseName,
                ProcessId);
        }

        /// <summary>
        /// Checks if integrity check should be skipped
        /// </summary>
        private async Task<bool> ShouldSkipIntegrityCheck()
        {
            // Settings are loaded fresh from the repository on each run with newly created
            // options, not cached in the step.
            var multitask = await _multiDbTaskReadonlyRepository
                .GetTaskWithAllRelatedData(_dbOptionsProvider.CreateOptions(), CymevelBackupTask.MultiDbTaskId);

            // For example, a task stored with DbIntegrityCheck = false yields true here, and the
            // step logs "Integrity check skipped" and continues.
            return !multitask.DbIntegrityCheck;
        }

        /// <summary>
        /// Gets the state monitor for the backup task
        /// </summary>
        private IMultiItemStateMonitor<Guid, long, ITransferInfo> GetTaskStateMonitor()
        {
            // Finds the runner for the whole multi-database task by its remote id; the monitor it
            // returns is shared by all databases of that task.
            return _multiDbRunnerProvider
                .GetMultiDbTaskRunnerByBackupRemoteId(BackupInformation.BackupTaskRemoteId)
                .MultipleDatabaseStateMonitor;
        }

        /// <summary>
        /// Handles errors that occur during integrity check
        /// </summary>
        private void HandleIntegrityCheckError(Exception exc)
        {
            // The null-conditional keeps this log call from throwing even when the task was never
            // set.
            _logger.Error(exc, "{message} {databaseName} {processId}",
                "Error during check integrity",
                CymevelBackupTask?.DatabaseName,
                ProcessId);

            // The warning goes into the backup information record, while MarkError reports through
            // the error sender; both happen before the throw.
            var backupInformationHandler = _backupInformationWriterFactory.GetWriter(BackupInformation);

            // SQL errors that map to a known reason keep it; anything else falls back to
            // DatabaseIsDamaged.
            var reason = SqlExceptionChecker.DetermineIssueReasonForException(exc) ?? IssueReason.DatabaseIsDamaged;

            // Only a not-found reason keeps the DatabaseNotFound event; every other reason,
            // including the DatabaseIsDamaged fallback, is recorded as IntegrityCheckError.
            if (reason == IssueReason.DatabaseNotFound)
            {
                backupInformationHandler.AddWarning(BackupEvent.DatabaseNotFound);
                MarkError(reason);
                throw new DatabaseBackupException(BackupEvent.DatabaseNotFound, exc);
            }
            else
            {
                backupInformationHandler.AddWarning(BackupEvent.IntegrityCheckError);
                MarkError(reason);
                throw new DatabaseBackupException(BackupEvent.IntegrityCheckError, exc);
            }
        }

        /// <summary>
        /// The action type defaults to DbIntegrityCheck, so only the cancellation path needs to
        /// pass one.
        /// </summary>
        public void MarkError(IssueReason issueReason, ActionType.TypeName actionType = ActionType.TypeName.DbIntegrityCheck)
        {
            _errorOrWarningSender.MarkError(TransferGroupId, issueReason, actionType);
        }
    }
}
