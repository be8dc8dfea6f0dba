using System;
using System.IO;
using System.Threading.Tasks;
using MSSqlServerBackup.BackupConfiguration;
using MSSqlServerBackup.Exceptions.LocalBackup;
using NLog;
using MSSqlServerBackup.Services.Interfaces;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using WorkflowCore.Interface;
using WorkflowCore.Models;
using CoreStructure.MultiBackupTask.State;
using static CoreStructure.MultiBackupTask.State.Model.BackupAction;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Models;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using CoreStructure.MultiDatabaseBacup;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using CoreStructure.TransferTasksManagement;
using Helpers;
using CoreStructure.MultiTaskTransferInformation.Interface;
using RsyncCommunication;

namespace MSSqlServerBackup.Workflow.Steps
{
	/// <summary>
	/// Copies the dump into the task's local backup folder. Every failure is logged and reported as
	/// a warning, and the workflow always continues.
	/// </summary>
	public class Step_LocalBackup : IStepBody
	{
		private readonly ILogger _logger;
		private readonly IWorkflowCancellation _workflowCancellation;
		private readonly IErrorOrWarningSender _errorOrWarningSender;
		private readonly IBackupInformationWriterFactory _backupInformationWriterFactory;
		private readonly ITransferGroupInformationProvider _transferGroupInformationProvider;
		private readonly IRemoteFileNameProvider _remoteFileNameProvider;

		public IBackupProcessInformationState BackupInformation { get; set; }
		public string ProcessId { get; set; }
		public MultiDbTaskAdditionalBackupData AdditionalBackupData { get; set; }
		public Guid TransferGroupId { get; set; }
		public string PathToDump { get; set; }
		public string BackupProcessKey { get; set; }
		public string RemoteFileName { get; set; }
		public BackupInformationData DumpFileData { get; set; }

		public Step_LocalBackup(
			ILogger logger,
			IWorkflowCancellation workflowCancellation,
			IErrorOrWarningSender errorOrWarningSender,
			IBackupInformationWriterFactory backupInformationWriterFactory,
			ITransferGroupInformationProvider transferGroupInformationProvider,
			IRemoteFileNameProvider remoteFileNameProvider)
		{
			_logger = logger;
			_workflowCancellation = workflowCancellation;
			_errorOrWarningSender = errorOrWarningSender;
			_backupInformationWriterFactory = backupInformationWriterFactory;
			_transferGroupInformationProvider = transferGroupInformationProvider;
			_remoteFileNameProvider = remoteFileNameProvider;
		}


		public Task<ExecutionResult> RunAsync(IStepExecutionContext context)
		{
			_logger.Info("{message} {pathToDump} {processId}", "Start local backup", PathToDump, ProcessId);

			// Runs before any file work, so a pending task action takes effect before the copy
			// starts.
			_workflowCancellation.PerformBackupTaskActionIfNeeded(BackupProcessKey);

			IDatabaseBackupInformationWriter<DatabaseBackupProcessInformation> informationWriter = _backupInformationWriterFactory.GetWriter(BackupInformation);

			_transferGroupInformationProvider
				.GetTransferGroup(TransferGroupId)
				.DetailedStatus = TransferGroupDetailedStatus.LocalBackup;

			try
			{
				// Set before the copy, so RemoteFileName keeps its value for later steps even when
				// the copy fails.
				RemoteFileName = _remoteFileNameProvider.GetRemoteFileName(DumpFileData);

				string targetDirectory = Path.Combine(AdditionalBackupData.TaskLocalBackupPath, AdditionalBackupData.LocalBackupFolderName);
				string targetFilePath = Path.Combine(targetDirectory, RemoteFileName);

				_logger.Info("{message} {targetDirectory} {targetFilePath}",
					"Start copping file", targetDirectory, targetFilePath);

				// Each phase maps .NET errors to its own LocalBackup exception type, so
				// GetIssueReasonForLocalBackupException can pick the issue reason.
				try
				{
					if (!Directory.Exists(targetDirectory))
						Directory.CreateDirectory(targetDirectory);
				}
				catch (UnauthorizedAccessException ex)
				{
					throw new LocalBackupAccessDeniedException(ex);
				}
				catch (DirectoryNotFoundException ex)
				{
					throw new LocalBackupPathNotFoundException(ex);
				}
				catch (Exception ex)
				{
					throw new LocalBackupCopyException(ex);
				}

				try
				{
					// An existing file with the same name is overwritten, so reruns replace the
					// earlier copy.
					File.Copy(PathToDump, targetFilePath, true);
				}
				catch (UnauthorizedAccessException ex)
				{
					throw new LocalBackupAccessDeniedException(ex);
				}
				catch (IOException ex) when (ex.IsDiskFull())
				{
					throw new LocalBackupDiskFullException(ex);
				}
				catch (Exception ex)
				{
					throw new LocalBackupCopyException(ex);
				}
			}
			catch (Exception ex)
			{
				_logger.Error(ex, "{message}", "Error during local backup");

				_errorOrWarningSender.MarkError(
					TransferGroupId,
					GetIssueReasonForLocalBackupException(ex),
					ActionType.TypeName.LocalBackup
				);

				informationWriter.AddGenericInformation(
					BackupEvent.ErrorCopyingFileToLocalBackup,
					BackupEvent.None,
					InformationType.Warning);
			}

			return Task.FromResult(ExecutionResult.Next());
		}

		/// <summary>
		/// Any exception not mapped by the copy code, including one from GetRemoteFileName, falls
		/// back to LocalBackupFileCopyFailed.
		/// </summary>
		private IssueReason GetIssueReasonForLocalBackupException(Exception ex)
		{
			return ex switch
			{
				LocalBackupAccessDeniedException => IssueReason.LocalBackupPermissionDenied,
				LocalBackupDiskFullException => IssueReason.LocalBackupDiskFull,
				LocalBackupPathNotFoundException => IssueReason.LocalBackupFilePathNotFoundException,
				_ => IssueReason.LocalBackupFileCopyFailed
			};
		}
	}
}
