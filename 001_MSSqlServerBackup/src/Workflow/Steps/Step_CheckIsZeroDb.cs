/*
 * Workflow step that checks whether a database holds no objects, on either SQL Server or
 * PostgreSQL, as part of a multi-database backup task. RunAsync skips the check when the task
 * disables it or the database is a system database. Otherwise it honours cancellation, announces
 * the action on the task's state monitor, verifies permissions on SQL Server, and asks the checker
 * for the configured DBMS. An empty database, missing permissions or a check error is reported as
 * a warning to the state monitor, recorded in the backup information, and thrown. Two fields track
 * whether that report went through, so that RunAsync can send any unreported reason once more
 * through IErrorOrWarningSender before wrapping the failure in a DatabaseBackupException.
 */
using System;
using System.Threading.Tasks;
using ApiControllers;
using static ApiControllers.Status;
using CoreStructure;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MSSqlServerBackup.DbFacadeInterfaces;
using CoreStructure.MultiBackupTask.State;
using static CoreStructure.MultiBackupTask.State.Model.BackupAction;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using CoreStructure.MultiTaskTransferInformation.Interface;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using CoreStructure.PostgreSQLBackup.Backup;
using CoreStructure.RestoreServices.Exceptions;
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
    /// <summary>
    /// Workflow step that checks if a database is empty (contains no objects).
    /// Works for both MSSQL and PostgreSQL databases.
    /// Can be disabled per database backup task configuration.
    /// </summary>
    public class Step_CheckIsZeroDb : IStepBody
    {
        private readonly ILogger _logger;
        private readonly IWorkflowCancellation _workflowCancellation;

        private readonly IServerConnector _serverConnector;
        private readonly IBackupInformationWriterFactory _backupInformationWriterFactory;
        private readonly IDbOptionsProvider _dbOptionsProvider;
        private readonly IDbZeroChecker _mssqlChecker;
        private readonly IDbPostgresZeroChecker _postgresChecker;
        private readonly IMultiDbRunnerProvider _multiDbRunnerProvider;
        private readonly IErrorOrWarningSender _errorOrWarningSender;
        private readonly ISmoWrapper _smoWrapper;
        private readonly IMultiDbTaskReadonlyRepository _multiDbTaskReadonlyRepository;
        /// <summary>
        /// Becomes true after the first successful report and is never reset, which turns off the
        /// general catch in RunAsync for later failures.
        /// </summary>
        private bool _issueAlreadyReported = false;
        /// <summary>
        /// Holds the reason of the most recent report that failed; RunAsync reuses it so that the
        /// error it sends names the original cause instead of the exception type.
        /// </summary>
        private IssueReason? _unreportedIssueReason;

        /// <summary>
        /// Information about the current backup process
        /// </summary>
        public IBackupProcessInformationState BackupInformation { get; set; }

        /// <summary>
        /// Supplies the database name, credentials id, system-database flag and the MultiDbTaskId
        /// used to load the task settings.
        /// </summary>
        public DatabaseBackupTask CymevelBackupTask { get; set; }

        /// <summary> DbMS, according to which the step of checking for an empty database will be triggered. </summary>
        public ServerInfo ServerMultiTaskModel { get; set; }

        /// <summary> The configuration of PostgreSQL  </summary>
        public PostgresConfigApiModel PostgresConfig { get; set; }

        /// <summary>
        /// Identifies this transfer in every monitor event and error mark.
        /// </summary>
        public Guid TransferGroupId { get; set; }
        public string ProcessId { get; set; }
        public string BusinessProcessKey { get; set; }

        /// <summary>
        /// Initializes a new instance of the Step_CheckIsZeroDb class.
        /// </summary>
        /// <param name="logger">Logger for recording check progress and errors</param>
        /// <param name="workflowCancellation">Service for handling workflow cancellation</param>
        /// <param name="serverConnector">Service for database connections</param>
        /// <param name="backupInformationWriterFactory">Factory for creating backup information writers</param>
        public Step_CheckIsZeroDb(
            ILogger logger,
            IWorkflowCancellation workflowCancellation,
            IServerConnector serverConnector,
            IBackupInformationWriterFactory backupInformationWriterFactory,
            IDbOptionsProvider dbOptionsProvider,
            IDbZeroChecker mssqlCheck,
            IDbPostgresZeroChecker postgresCheck,
            IMultiDbRunnerProvider multiDbRunnerProvider,
            IErrorOrWarningSender errorOrWarningSender,
            ISmoWrapper smoWrapper,
            IMultiDbTaskReadonlyRepository multiDbTaskReadonlyRepository)
        {
            _logger = logger;
            _workflowCancellation = workflowCancellation;
            _serverConnector = serverConnector;
            _backupInformationWriterFactory = backupInformationWriterFactory;
            _dbOptionsProvider = dbOptionsProvider;
            _mssqlChecker = mssqlCheck;
            _postgresChecker = postgresCheck;

            _multiDbRunnerProvider = multiDbRunnerProvider;
            _errorOrWarningSender = errorOrWarningSender;

            _smoWrapper = smoWrapper;
            _multiDbTaskReadonlyRepository = multiDbTaskReadonlyRepository;
        }

        /// <summary>
        /// Execute this step asynchronously.
        /// Checks if the database is empty and raises an exception if it is.
        /// </summary>
        /// <param name="context">Action steps context</param>
        /// <returns>ExecutionResult indicating next step in workflow</returns>
        public async Task<ExecutionResult> RunAsync(IStepExecutionContext context)
        {
            IssueReason? reason;
            try
            {
                // Catch clauses are siblings, so a DatabaseBackupException thrown by one of them
                // leaves RunAsync and is not caught by the general clause.
                return await PerformDatabaseIsZeroCheck();
            }
            catch (UploadCancelledByUserException exc)
            {
                // A user cancellation is marked with the Cancelled action type; if that mark
                // fails, the failure is only logged.
                ReportIssue(IssueReason.UserCanceled, () =>
                    _errorOrWarningSender.MarkError(TransferGroupId, IssueReason.UserCanceled, ActionType.TypeName.Cancelled));
                
                throw new DatabaseBackupException(BackupEvent.UploadCancelledByTheUser, exc);
            }
            catch (DbIsZeroCheckException ex)
            {
                // HandleDatabaseCheckError reports to the monitor and returns the event for the
                // wrapper: DatabaseNotFound or ErrorDbIsZeroCheck.
                throw new DatabaseBackupException(
                    HandleDatabaseCheckError(ex),
                    ex);
            }
            catch (Exception exc) when (!_issueAlreadyReported)
            {
                // Reached for DatabaseIsZeroException, NoBackupPermissionException and any other
                // exception, but only while nothing has been reported yet. For example, if the
                // monitor rejected the DatabaseIsZero warning, the pending reason is
                // DatabaseIsZero, it is sent here through the error sender, and the exception is
                // wrapped with ErrorDbIsZeroCheck. If the monitor accepted it, the filter is false
                // and DatabaseIsZeroException leaves RunAsync unwrapped.
                reason = _unreportedIssueReason;

                // With no pending reason, BackupExceptionHandler derives one from the exception,
                // for example for the InvalidArgumentException raised for an unknown DBMS.
                IssueReason finalReason = reason ?? BackupExceptionHandler.DecideIssueReasonForException(exc);
                ReportIssue(finalReason, () => _errorOrWarningSender.MarkError(
                    TransferGroupId,  finalReason, ActionType.TypeName.DbIsZeroCheck));
                
                throw new DatabaseBackupException(BackupEvent.ErrorDbIsZeroCheck, exc);
            }
        }

        /// <summary>
        /// Runs one reporting action and records its outcome in the two fields instead of letting a
        /// reporting failure replace the exception being handled.
        /// </summary>
        private void ReportIssue(IssueReason reason, Action sendIssue)
        {
            try
            {
                sendIssue();
                // The flag is set only after sendIssue returns, so a throwing send leaves it false
                // and keeps the fallback in RunAsync available.
                _issueAlreadyReported = true;
                _unreportedIssueReason = null;
            }
            catch (Exception ex)
            {
                // The reason is remembered, not rethrown, so the caller goes on to throw its own
                // exception.
                _unreportedIssueReason = reason;

                _logger.Error(ex, "{message} {databaseName} {issueReason} {processId}",
                    "Could not report the IsZero check issue",
                    CymevelBackupTask?.DatabaseName,
                    reason,
                    ProcessId);
            }
        }

        /// <summary>
        /// Sends a Warning outcome for DbIsZeroCheck to the task's state monitor, through
        /// ReportIssue so that a failing monitor leaves a pending reason.
        /// </summary>
        private void ReportIssueToMonitor(IssueReason reason)
        {
            ReportIssue(reason, () =>
                GetTaskStateMonitor().StateChanged(new ErrorOrWarningInfo(TransferGroupId, Status.StatusOutcome.Warning, reason, ActionType.TypeName.DbIsZeroCheck)));
        }

        /// <summary>
        /// Performs the main logic of the database zero check operation
        /// </summary>
        private async Task<ExecutionResult> PerformDatabaseIsZeroCheck()
        {
            // The skip test runs before cancellation and before NewActionStarted, so a skipped
            // check emits no action event.
            if (await ShouldSkipDatabaseCheckAsync())
            {
                _logger.Info("{message} {processId}",
                    "IsZero database check skipped",
                    ProcessId);

                return ExecutionResult.Next();
            }

            // An UploadCancelledByUserException from anywhere in the step is turned into a
            // Cancelled error mark by RunAsync.
            _workflowCancellation.PerformBackupTaskActionIfNeeded(BusinessProcessKey);

            _logger.Info("{message} {processId}",
                "Started IsZero database check",
                ProcessId);

            var state = GetTaskStateMonitor();
            state.StateChanged(new NewActionStarted(ActionType.TypeName.DbIsZeroCheck, TransferGroupId));

            // The permission check comes first because LogAndHandleLackOfPermissions throws, so
            // the emptiness query never runs without permission.
            if (!CheckPermissions())
            {
                LogAndHandleLackOfPermissions();
            }

            // A true result means the database is empty; LogAndHandleZeroDatabase then throws, so
            // the Next below is reached only for a non-empty database.
            if (await ExecuteDatabaseIsZeroQuery())
            {
                LogAndHandleZeroDatabase();
            }
            else
            {
                _logger.Info("{message} {databaseName} {processId}",
                    "Check completed. Database is not zero",
                    CymevelBackupTask?.DatabaseName,
                    ProcessId);
            }

            return ExecutionResult.Next();
        }

        /// <summary>
        /// Determines if the database zero check should be skipped based on configuration
        /// </summary>
        private async Task<bool> ShouldSkipDatabaseCheckAsync()
        {
            var multitask = await _multiDbTaskReadonlyRepository.GetTaskWithAllRelatedData(_dbOptionsProvider.CreateOptions(), CymevelBackupTask.MultiDbTaskId);
            // For example, DbIsZeroCheck = true and IsSystemDatabase = true still skips, because
            // either condition alone is enough.
            return !multitask.DbIsZeroCheck || CymevelBackupTask.IsSystemDatabase;
        }

        private IMultiItemStateMonitor<Guid, long, ITransferInfo> GetTaskStateMonitor()
        {
            // Finds the runner for the whole multi-database task by its remote id; the monitor is
            // shared by all databases of that task.
            return  _multiDbRunnerProvider.GetMultiDbTaskRunnerByBackupRemoteId(BackupInformation.BackupTaskRemoteId).MultipleDatabaseStateMonitor;
        }
        
        private async Task<bool> ExecuteDatabaseIsZeroQuery()
        {
            _logger.Info("{message} {databaseName} {processId}",
                "Starting IsZero database check",
                CymevelBackupTask.DatabaseName,
                ProcessId);

            // The branch is chosen by ServerMultiTaskModel.DbmsType, so that property must be set
            // before RunAsync runs.
            switch (ServerMultiTaskModel.DbmsType)
            {
                case DbmsType.Postgres:
                    // PostgreSQL connects by credentials id and a PostgresBackupAdditionalInfo
                    // built from the server model and PostgresConfig, not through the SMO
                    // connector.
                    return await _postgresChecker.IsZeroDatabase(
                        CymevelBackupTask.DatabaseName,
                        CymevelBackupTask.CredentialsId,
                        new PostgresBackupAdditionalInfo(ServerMultiTaskModel, PostgresConfig),
                        ProcessId,
                        _workflowCancellation.GetCancellationToken(BusinessProcessKey));

                case DbmsType.SqlServer:
                    // The delegate receives its Server from CertificateErrorRetryHandler, which is
                    // given the connector and the task.
                    return await CertificateErrorRetryHandler.ExecuteWithRetry(
                        async (Server server) => await _mssqlChecker.IsZeroDatabase(
                            CymevelBackupTask.DatabaseName,
                            server,
                            ProcessId,
                            _workflowCancellation.GetCancellationToken(BusinessProcessKey)),
                        _serverConnector, CymevelBackupTask);

                default:
                    // Any other DBMS type throws; RunAsync's general catch maps this exception to
                    // an issue reason.
                    throw new InvalidArgumentException();
            }
        }


        /// <summary>
        /// Logs information about a zero database and handles it appropriately
        /// </summary>
        private void LogAndHandleZeroDatabase()
        {
            _logger.Error("{message} {databaseName} {processId}",
                "Database is zero",
                CymevelBackupTask?.DatabaseName,
                ProcessId);

            // Monitor report first, then the backup information warning, then the throw; RunAsync
            // relies on the monitor outcome to decide whether to send the reason again.
            ReportIssueToMonitor(IssueReason.DatabaseIsZero);
            InformWarning(BackupEvent.DatabaseIsZero);
            
            // Throwing stops the workflow for this database even though the check itself
            // succeeded.
            throw new DatabaseIsZeroException(CymevelBackupTask?.DatabaseName);
        }

        /// <summary>
        /// Adds a warning to the backup information
        /// </summary>
        /// <param name="backupEvent">The event to record as a warning</param>
        private void InformWarning(BackupEvent backupEvent)
        {
            // A writer is obtained from the factory for each warning rather than kept in a field.
            var backupInformationHandler = _backupInformationWriterFactory.GetWriter(BackupInformation);
            backupInformationHandler.AddWarning(backupEvent);
        }

        /// <summary>
        /// Handles errors that occurred during database zero check
        /// </summary>
        /// <param name="ex">The exception that was thrown</param>
        private BackupEvent HandleDatabaseCheckError(DbIsZeroCheckException ex)
        {
            // Tries the SQL Server mapping, then the PostgreSQL not-found mapping, then falls back
            // to DbIsZeroCheckError, so a recognised cause is never replaced by the generic one.
            var issueReason = 
                SqlExceptionChecker.DetermineIssueReasonForException(ex.InnerException)
                ?? DeterminePostgresIssueReason(ex.InnerException)
                ?? IssueReason.DbIsZeroCheckError;
            
            // A failure of this monitor report is swallowed by ReportIssue; the catch that called
            // this method still throws its DatabaseBackupException.
            ReportIssueToMonitor(issueReason);

            _logger.Error(ex, "{message} {databaseName} {processId}",
                "Error during IsZero database check",
                CymevelBackupTask?.DatabaseName,
                ProcessId);

            if (issueReason == IssueReason.DatabaseNotFound)
            {
                InformWarning(BackupEvent.DatabaseNotFound);
                return BackupEvent.DatabaseNotFound;
            }
            else
            {
                InformWarning(BackupEvent.ErrorDbIsZeroCheck);
                // For any reason other than a missing database the returned event is
                // ErrorDbIsZeroCheck, matching the warning recorded.
                return BackupEvent.ErrorDbIsZeroCheck;
            }
            
        }

        /// <summary>
        /// Recognises only DataBaseNotFoundException; any other type, and a null inner exception,
        /// gives null so the caller's fallback applies.
        /// </summary>
        private static IssueReason? DeterminePostgresIssueReason(Exception innerException)
        {
            switch (innerException)
            {
                case DataBaseNotFoundException _:
                    return IssueReason.DatabaseNotFound;
            }
            return null;
        }

        /// <returns>True if permissions are granted or if using PostgreSQL (which doesn't require explicit permission check)</returns>
        private bool CheckPermissions()
        {
            // Short-circuit: for PostgreSQL this returns true without calling VerifyPermission,
            // which is used only for SQL Server.
            return ServerMultiTaskModel.DbmsType == DbmsType.Postgres
                      || _smoWrapper.VerifyPermission(CymevelBackupTask);
        }

        /// <summary>
        /// Logs and handles the case of lack of backup permissions
        /// </summary>
        private void LogAndHandleLackOfPermissions()
        {
            _logger.Error("{message} {databaseName} {processId}",
                "Lack of permissions to database",
                CymevelBackupTask?.DatabaseName,
                ProcessId);

            // NoBackupPrivileges goes to the monitor, while the backup information records the
            // DatabaseIsZero event.
            ReportIssueToMonitor(IssueReason.NoBackupPrivileges);
            InformWarning(BackupEvent.DatabaseIsZero);

            // If the monitor report succeeded, this exception leaves RunAsync unwrapped; otherwise
            // the general catch sends NoBackupPrivileges and wraps it.
            throw new NoBackupPermissionException();
        }
    }
}
