/*
 * Compresses a dump file into a zip archive as one step of a WorkflowCore workflow. It tries the
 * injected compressors in order and checks each result with the validator against the hash the
 * compressor returns. It stops at the first archive that passes. A failed archive is deleted
 * before the next compressor runs. If every compressor fails, the step throws
 * DatabaseBackupException. User cancellation, network cancellation and out-of-temp-space errors
 * are also marked as errors on the task's multi-database monitor and then rethrown.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Threading.Tasks;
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
using MSSqlServerBackup.Workflow.Services.Interfaces;
using MSSqlServerBackup.Exceptions;
using NLog;
using RsyncCommunication;
namespace MSSqlServerBackup.Workflow.Steps
{
	public class Step_CompressFileToZipStep : IStepBody
	{
		public MultiDbTaskAdditionalBackupData AdditionalBackupData { get; set; }
		public string FileToCompressPath { get; set; }
		public string CompressedFilePath { get; set; }
		public string FileNameInArchive { get; set; }
		public string BackupProcessKey { get; set; }
		public bool ServerCompression { get; set; }
		public string ProcessId { get; set; }
		public Guid TransferGroupId { get; set; }
		public IBackupProcessInformationState BackupInformation { get; set; }
		private readonly IWorkflowCancellation _workflowCancellation;
		private readonly ICompressedZipArchiveValidator _validator;
		private readonly ILogger _logger;
		private readonly IBackupInformationWriterFactory _backupInformationWriterFactory;
		private readonly IMultiDbRunnerProvider _multiDbRunnerProvider;
		private readonly ImmutableList<IFileCompressor> _compressors;

		public Step_CompressFileToZipStep(
			IList<IFileCompressor> fileCompressors,
			IWorkflowCancellation workflowCancellation,
			ICompressedZipArchiveValidator validator,
			ILogger logger,
			IBackupInformationWriterFactory backupInformationWriterFactory,
			IMultiDbRunnerProvider multiDbRunnerProvider)
		{
			// The order of this copy is the fallback order, and IsLastCompressor depends on each
			// compressor's index in it.
			_compressors = ImmutableList.ToImmutableList(fileCompressors);
			_workflowCancellation = workflowCancellation;
			_validator = validator;
			_logger = logger;
			_backupInformationWriterFactory = backupInformationWriterFactory;
			_multiDbRunnerProvider = multiDbRunnerProvider;
		}

		public async Task<ExecutionResult> RunAsync(IStepExecutionContext context)
		{
			// The monitor is looked up before the try block so the catch clauses can report to it;
			// if the lookup itself throws, nothing is marked.
			IMultiItemStateMonitor<Guid, long, ITransferInfo> monitor = GetCurrentMonitor();

			try
			{
				return await ExecuteCompresson(monitor);
			}
			catch (UploadCancelledByUserException)
			{
				// Only these three exception types are marked on the monitor; any other exception,
				// including the final DatabaseBackupException, propagates unmarked.
				MarkError(monitor, IssueReason.UserCanceled);
				throw;
			}
			catch (UploadCancelledByNetworkErrorsException)
			{
				MarkError(monitor, IssueReason.NetworkCanceled);
				throw;
			}
			catch (OutOfTempSpaceException)
			{
				MarkError(monitor, IssueReason.DiscOutOfSpace);
				throw;
			}
		}

		private IMultiItemStateMonitor<Guid, long, ITransferInfo> GetCurrentMonitor()
		{
			return _multiDbRunnerProvider
				.GetMultiDbTaskRunnerByBackupRemoteId(BackupInformation.BackupTaskRemoteId)
				.MultipleDatabaseStateMonitor;
		}

		private async Task<ExecutionResult> ExecuteCompresson(IMultiItemStateMonitor<Guid, long, ITransferInfo> monitor)
		{
			ThrowIfUserIsNotAuthorized();

			IDatabaseBackupInformationWriter<DatabaseBackupProcessInformation> informationWriter = _backupInformationWriterFactory.GetWriter(BackupInformation);
			// The start event is written before the cancellation check, so a cancelled process
			// still records that compression began.
			informationWriter.AddInformation(BackupEvent.FileCompressionStarted);

			_workflowCancellation.ThrowIfCancelIsRequested(BackupProcessKey);

			return await TryCompressOrThrowIfAllFail(monitor, informationWriter);
		}

		private void ThrowIfUserIsNotAuthorized()
		{
			if (_workflowCancellation.GetUserAuthCancellationToken().IsCancellationRequested)
				throw new UploadCancelledByUserException();
		}

		private async Task<ExecutionResult> TryCompressOrThrowIfAllFail(
			IMultiItemStateMonitor<Guid, long, ITransferInfo> monitor,
			IDatabaseBackupInformationWriter<DatabaseBackupProcessInformation> informationWriter)
		{
			foreach (IFileCompressor compressor in _compressors)
			{
				try
				{
					// The compressor returns a hash of the uncompressed content, and the validator
					// checks the written archive against it.
					string uncompressedContentHash = await CompressFileWithCompressor(compressor);

					if (_validator.ValidateFile(CompressedFilePath, uncompressedContentHash))
					{
						_logger.Trace("{message} {processId}", "Finished dump file compression", ProcessId);
						// Checked again after a successful validation, so a cancel that arrived
						// during compression or validation stops the workflow here instead of
						// moving it to the next step.
						_workflowCancellation.ThrowIfCancelIsRequested(BackupProcessKey);
						return ExecutionResult.Next();
					}

					// Removes the archive that failed validation so the next compressor starts
					// from a clean output path.
					TryDeleteCompressedFileWithLog("Error removing dump file after unsuccessfull try to compress");
					_logger.Warn("{message} {compressor} {processId}",
						"Could not compress", compressor.GetType().Name, ProcessId);
				}
				catch (Exception ex)
				{
					_logger.Warn(ex, "{message} {processId}", "Exception during compression", ProcessId);

					TryDeleteCompressedFileWithLog("Error removing dump file after error during compression");

					// May throw OutOfTempSpaceException, which leaves the loop and reaches
					// RunAsync's catch; otherwise the loop moves on to the next compressor.
					HandleCompressionException(monitor, compressor, ex);

					// Every compressor exception is swallowed here, so a pending cancellation only
					// ends the loop if this call throws.
					_workflowCancellation.ThrowIfCancelIsRequested(BackupProcessKey);
				}
			}

			// Reached when every compressor either threw or failed validation, and reached
			// straight away when the list is empty.
			throw new DatabaseBackupException(BackupEvent.FileCompressionError);
		}

		private async Task<string> CompressFileWithCompressor(IFileCompressor compressor)
		{
			return await compressor.Compress(
				FileToCompressPath,
				CompressedFilePath,
				FileNameInArchive,
				_workflowCancellation.GetCancellationToken(BackupProcessKey),
				!ServerCompression);
		}

		private void TryDeleteCompressedFileWithLog(string logMessage)
		{
			try
			{
				// File.Delete does not throw for a missing file; any other failure is logged at
				// Info level and ignored, so the fallback loop keeps going.
				File.Delete(CompressedFilePath);
			}
			catch (Exception ex)
			{
				_logger.Info(ex, "{message} {processId}", logMessage, ProcessId);
			}
		}

		private void HandleCompressionException(
			IMultiItemStateMonitor<Guid, long, ITransferInfo> monitor,
			IFileCompressor compressor,
			Exception ex)
		{
			// Out-of-space is only escalated on the last compressor; earlier compressors that run
			// out of space simply fall through to the next one.
			if (ex is IOException && IsOutOfSpaceError(ex) && IsLastCompressor(compressor))
			{
				throw new OutOfTempSpaceException(ex);
			}
		}

		private static bool IsOutOfSpaceError(Exception ex)
		{
			// The low 16 bits of HResult hold the Win32 error code, so 0x27 is
			// ERROR_HANDLE_DISK_FULL and 0x70 is ERROR_DISK_FULL; for example, 0x80070070 & 0xFFFF
			// gives 0x70.
			return (ex.HResult & 0xFFFF) == 0x27 || (ex.HResult & 0xFFFF) == 0x70;
		}

		private bool IsLastCompressor(IFileCompressor compressor)
		{
			// With three compressors only the one at index 2 counts as last; IndexOf returns the
			// first match, so an instance listed twice would never count as last.
			return _compressors.IndexOf(compressor) == _compressors.Count - 1;
		}

		private void MarkError(IMultiItemStateMonitor<Guid, long, ITransferInfo> monitor, IssueReason reason)
		{
			monitor.StateChanged(new ErrorOrWarningInfo(
				TransferGroupId, StatusOutcome.Error, reason, ActionType.TypeName.BackupVerification));
		}
	}
}
