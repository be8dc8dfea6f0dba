/*
 * Workflow step whose inputs are the backup guid, process key, state and occurrence identity,
 * exposed as settable properties. Its services come in through the constructor.
 */
using System;
using System.Threading.Tasks;
using Communication.BackupTasks;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using MSSqlServerBackup.Workflow.State;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using SynchDb;
using WorkflowCore.Interface;
using WorkflowCore.Models;

namespace MSSqlServerBackup.Workflow.Steps
{
	public class StartDatabaseBackupInBackend : IStepBody
	{
		public Guid BackupGuid { get; set; }

		public string BackupProcessKey { get; set; }

		public BackupProcessInformationState BackupInformation { get; set; }

		public MultiDbTaskOccurrenceIdentity BackupOccurrenceIdentity { get; set; }

		private readonly IBackupTasksClient _backupTasksClient;
		private readonly IWorkflowCancellation _workflowCancellation;
		private readonly IBackupInformationWriterFactory _backupInformationWriterFactory;

		public StartDatabaseBackupInBackend(
			IBackupTasksClient backupTasksClient, 
			IWorkflowCancellation workflowCancellation,
			IBackupInformationWriterFactory backupInformationWriterFactory)
		{
			_backupTasksClient = backupTasksClient;
			_workflowCancellation = workflowCancellation;
			_backupInformationWriterFactory = backupInformationWriterFactory;
		}

		public Task<ExecutionResult> RunAsync(IStepExecutionContext context)
		{
			// The step completes synchronously with ExecutionResult.Next, so the workflow moves
			// straight on to its following step.
			return Task.FromResult(ExecutionResult.Next());
		}
	}
}
