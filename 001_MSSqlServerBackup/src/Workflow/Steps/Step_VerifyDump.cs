/*
 * Verifies the dump file against a live SQL Server connection. It reports the start of the
 * verification action on the task's multi-database monitor. A failed verification is recorded as a
 * warning and the workflow continues. User cancellation is marked as an error on the transfer
 * information and rethrown as DatabaseBackupException. Any other unexpected failure is logged, and
 * the step still moves on.
 */
using System;
using System.Threading.Tasks;
using MSSqlServerBackup.BackupConfiguration;
using NLog;
using RsyncCommunication;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using WorkflowCore.Interface;
using WorkflowCore.Models;
using static ApiControllers.Status;
using CoreStructure.MultiBackupTask.State;
using static CoreStructure.MultiBackupTask.State.Model.BackupAction;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using CoreStructure.MultiDatabaseBacup;
using CoreStructure.MultiTaskTransferInformation.Interface;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using Microsoft.SqlServer.Management.Smo;

namespace MSSqlServerBackup.Workflow.Steps
{
	public class Step_VerifyDump : IStepBody
	{
		public DatabaseBackupTask IbardBackuptask { get; set; }
		public string DumpFilePath { get; set; }
		public string ProcessId { get; set; }
		public string BusinessProcessKey { get; set; }
		public Guid TransferGroupId { get; set; }
		public IBackupProcessInformationState BackupInformation { get; set; }
		private readonly ILogger _logger;
		private readonly IBackupVerifier _backupVerifier;
		private readonly IWorkflowCancellation _workflowCancellation;
		private readonly IServerConnector _serverConnector;
		private readonly IBackupInformationWriterFactory _backupInformationWriterFactory;
		private IMultiDbRunnerProvider _multiDbRunnerProvider;
		private readonly ITransferGroupInformationProvider _transferGroupInformationProvider;

		public Step_VerifyDump(ILogger logger, IBackupVerifier backupVerifier, IWorkflowCancellation workflowCancellation, IBackupInformationWriterFactory backupInformationWriterFactory, IMultiDbRunnerProvider multiDbRunnerProvider, IServerConnector sqlServerConnector, ITransferGroupInformationProvider transferGroupInformationProvider)
		{
			_logger = logger;
			_backupVerifier = backupVerifier;
			_workflowCancellation = workflowCancellation;
			_multiDbRunnerProvider = multiDbRunnerProvider;
			_serverConnector = sqlServerConnector;
			_transferGroupInformationProvider = transferGroupInformationProvider;
			_backupInformationWriterFactory = backupInformationWriterFactory;
		}


		public async Task<ExecutionResult> RunAsync(IStepExecutionContext context)
		{
			try
			{
				_workflowCancellation.PerformBackupTaskActionIfNeeded(BusinessProcessKey);

				IDatabaseBackupInformationWriter<DatabaseBackupProcessInformation> informationWriter = _backupInformationWriterFactory.GetWriter(BackupInformation);


				_logger.Info("{message} {processId}", "Started dump verification", ProcessId);

				IMultiItemStateMonitor<Guid, long, ITransferInfo> monitor = _multiDbRunnerProvider
					.GetMultiDbTaskRunnerByBackupRemoteId(BackupInformation.BackupTaskRemoteId)
					.MultipleDatabaseStateMonitor;

				// Announces the verification action before connecting, so later warnings are tied
				// to an action the monitor already knows about.
				monitor.StateChanged(new NewActionStarted(ActionType.TypeName.BackupVerification, TransferGroupId));


				try
				{
					// Connecting inside the inner try block means an unreachable server counts as
					// a verification warning, not a step failure.
					Server server = _serverConnector.ConnectToServer(IbardBackuptask);

					await _backupVerifier.Verify(DumpFilePath, server, ProcessId, _workflowCancellation.GetCancellationToken(BusinessProcessKey));
					_logger.Info("{message} {processId}", "Dump verification succeeded", ProcessId);
					return ExecutionResult.Next();
				}
				catch (Exception ex) when (!(ex is UploadCancelledByUserException))
				{ 
					// Run again after a failure so a pending cancel is acted on before a warning
					// is reported; if it throws a user cancellation, the outer catch handles it.
					_workflowCancellation.PerformBackupTaskActionIfNeeded(BusinessProcessKey);
					_logger.Warn(ex, "{message} {databaseName} {processId}", "Error during dump verification", IbardBackuptask?.DatabaseName, ProcessId);
					monitor.StateChanged(new ErrorOrWarningInfo(TransferGroupId, StatusOutcome.Warning, IssueReason.UnknownProblem, ActionType.TypeName.BackupVerification));
					informationWriter.AddWarning(BackupEvent.Unknown);
					return ExecutionResult.Next();
				}
			}
			catch (UploadCancelledByUserException ex)
			{
				// This error goes through the transfer information, not the monitor used for the
				// start and warning events.
				ITransferInformation info = _transferGroupInformationProvider.GetTransferInformation(TransferGroupId);
				MarkError(info, IssueReason.UserCanceled);

				// The original cancellation is kept as the inner exception of the
				// DatabaseBackupException that stops the workflow.
				throw new DatabaseBackupException(BackupEvent.UploadCancelledByTheUser, ex);
			}
			catch (Exception ex) 
			{
				_logger.Warn(ex, "{message}", "Error veryfying dump");
				return ExecutionResult.Next(); 
			}
		}
		private void MarkError(ITransferInformation info, IssueReason reason)
		{
			info.SendTransferInfo(new ErrorOrWarningInfo(
				TransferGroupId, StatusOutcome.Error, reason, ActionType.TypeName.Compression));
		}
	}
}
