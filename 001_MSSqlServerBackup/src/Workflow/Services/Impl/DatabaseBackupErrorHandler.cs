/*
 * Handles errors raised by a database backup workflow step and undoes what the failed run left
 * behind. ManageError records the failure reason in the backup activity storage and tells the
 * multi-database task runner that the backup finished. It then deletes the run's temporary files,
 * drops its cancellation token and unregisters its transfer group from rsync with an Error status.
 * The runner call, each file deletion and the unregistration have their own try/catch, so a
 * failure there does not stop the later stages. An outer catch keeps the handler itself from
 * throwing.
 */
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using CoreStructure.MultiTaskTransferInformation.Interface;
using MSSqlServerBackup.Exceptions;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using DatabaseBackupState = MSSqlServerBackup.Workflow.State.DatabaseBackupState;
using NLog;
using System;
using System.IO;
using WorkflowCore.Interface;
using WorkflowCore.Models;
using DatabaseBackupException = MSSqlServerBackup.Workflow.Steps.DatabaseBackupException;

namespace MSSqlServerBackup.Workflow.Services.Impl;

public class DatabaseBackupErrorHandler : IWorkflowErrorManager
{
    private readonly ITranferGroupInRsyncRegistrationManager _transferGroupRegistrationManger;
    private readonly ILogger _logger;
    private readonly IWorkflowCancellation _workflowCancellation;
    private readonly IMultiDbRunnerProvider _multiDatabaseRunnerProvider;
    private readonly IBackupInformationWriterFactory _writerFactory;

    public DatabaseBackupErrorHandler(ITranferGroupInRsyncRegistrationManager transferGroupRegistrationManager,
        ILogger logger, IWorkflowCancellation workflowCancellation, IMultiDbRunnerProvider multiDatabaseRunnerProvider,
        IBackupInformationWriterFactory writerFactory)
    {
        _transferGroupRegistrationManger = transferGroupRegistrationManager;
        _logger = logger;
        _workflowCancellation = workflowCancellation;
        _multiDatabaseRunnerProvider = multiDatabaseRunnerProvider;
        _writerFactory = writerFactory;
    }

    public void ManageError(WorkflowInstance workflow, WorkflowStep step, Exception exception)
    {
        try
        {
            // Assumes the workflow data is a DatabaseBackupState; any other type makes the cast
            // throw, the outer catch logs it, and every cleanup stage is skipped.
            var data = (DatabaseBackupState)workflow.Data;
            var processId = BackupDatabaseWorkflow.GetProcessId(data, workflow);

            var writer = _writerFactory.GetWriter(data.BackupActivitiesStorage);
            BackupEvent? errorReason = null;
            // A DatabaseBackupException carries a reason, such as CLEANUP or ERROR from the
            // connection check, which is stored for this execution and passed on below. Other
            // exceptions are recorded as ERROR and leave errorReason null.
            if (exception is DatabaseBackupException dbBackupException)
            {
                errorReason = dbBackupException.Reason;
                writer.AddGenericInformation(BackupEvent.ExceptionData, errorReason.Value,
                    InformationType.ThisExecution);
            }
            else
            {
                writer.AddInformation(BackupEvent.ExceptionData, BackupEvent.ERROR);
            }

            _logger.Warn(exception, "{message} {processId} {errorReason}", "Started error cleanup procedure", processId,
                errorReason);

            try
            {
                var multidatabaseRunner =
                    _multiDatabaseRunnerProvider.GetMultiDbTaskRunnerByBackupRemoteId(data.IbardBackupTask.RemoteId.Value);
                // errorReason may be null here; the last argument tells the runner whether the
                // user cancellation token has been triggered.
                multidatabaseRunner.InformFinished(data.IbardBackupTask.RemoteId.Value, data.RemoteDumpFileId,
                    errorReason, _workflowCancellation.GetUserAuthCancellationToken().IsCancellationRequested);
            }
            catch (Exception informFinishedException)
            {
                _logger.Warn(informFinishedException, "{message} {backupTaskRemoteId} {processId}",
                    "Error informing multi database backup task that task had finished", data?.BackupTaskRemoteId,
                    processId);
            }

            // Candidate temporary files are the dump, the compressed copy, the file to send and,
            // when the inner exception is an OutOfTempSpaceException, the dump path it carries.
            // Null or blank entries are skipped below.
            var files = new string[]
                {
                    data?.DumpFileInformation?.PathToFile,
                    data?.CompressedFilePath,
                    data?.FileToSendPath,
                    (exception?.InnerException as OutOfTempSpaceException)?.DumpFilePath
                };

            foreach (var file in files)
            {
                if (!string.IsNullOrWhiteSpace(file))
                {
                    if (File.Exists(file))
                    {
                        // A file that cannot be deleted is logged, and the loop moves on to the
                        // next one.
                        try
                        {
                            _logger.Info("{message} {filePath} {processId}", "removing file", file, processId);
                            File.Delete(file);
                        }
                        catch (Exception fileException)
                        {
                            _logger.Error(fileException, "Error {exception} while removing file {filePath}",
                                fileException, file);
                        }
                    }
                }
            }

            // This call has no try of its own, so a failure here skips the rsync unregistration
            // and lands in the outer catch.
            _workflowCancellation.EnsureCancellationTokenIsRemoved(data.BusinessProcessKey);

            try
            {
                // The group is unregistered with an Error detailed status; a failure is logged and
                // then ignored.
                _transferGroupRegistrationManger.UnregisterFromRsync(data.TransferGroupId,
                    CoreStructure.TransferTasksManagement.TransferGroupDetailedStatus.Error,
                    data.BackupActivitiesStorage,
                    data.IbardBackupTask,
                    data.ProfileTemporaryPath,
                    data.MultiDbBackupOccurrenceLocalId);
            }
            catch (Exception unregisterException)
            {
                _logger.Error(unregisterException, "{message} {processId} {transferGroupId}", "Error unregistering transfer group",
                    processId, data?.TransferGroupId);
            }
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "something went wrong....");
        }

        // Logged after cleanup, whether or not cleanup succeeded.
        _logger.Error(exception, "{message}", "Workflow level exception");
    }
}
