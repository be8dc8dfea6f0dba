/*
 * Uploads a finished database dump through the rsync transfer-task system and records the remote
 * file id it gets. RunAsync checks cancellation, takes the step's synchronization lock, looks up
 * the transfer group, opens a source connection and upload token, and has the task factory build
 * one upload task that is executed at once. On success the task leaves its group,
 * WasTransferGroupClosed becomes true and RemoteDumpFileId is set. Failures are sorted by type. A
 * missing group or file lets the workflow continue, while other errors are reported and rethrown
 * as DatabaseBackupException. Some failure paths also set ForceFullBackup on a full dump's task.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Models;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using CoreStructure.MultiTaskTransferInformation.Interface;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;
using MSSqlServerBackup.BackupConfiguration;
using MSSqlServerBackup.Exceptions;
using MSSqlServerBackup.Services.Interfaces;
using MSSqlServerBackup.Workflow.Services.Impl;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using MiddleLayer.Crypt.Exceptions;
using NLog;
using RsyncCommunication;
using WorkflowCore.Interface;
using WorkflowCore.Models;
using SynchDb.DomainReposities.BackupConfiguration.DatabaseBackupServices;
using DatabaseBackupException = MSSqlServerBackup.Workflow.Steps.DatabaseBackupException;
using MSSqlServerBackup.Remote.Tasks;

namespace MSSqlServerBackup.Workflow.Steps
{
    public class SendFileToRsyncStep : IStepBody
    {
        private readonly IDatabaseBackupTransferTasksFactory _tasksFactory;
        private readonly ISourceAccessManager _accessManager;
        private readonly ITransferTasksManager _tasksManager;
        private readonly IRSyncConnector _rsync;
        private readonly ITransferGroupInformationProvider _transferGroupInformationProvider;
        /// <summary>
        /// Serializes runs of this step; held from just before the group lookup until the finally
        /// block.
        /// </summary>
        private readonly ISynchronizationProvider<SendFileToRsyncStep> _synchro;
        private readonly Helpers.ILoggedUserContext _userContext;
        private readonly IWorkflowCancellation _workflowCancellation;
        private readonly IBackupInformationWriterFactory _backupInformationWriterFactory;
        private readonly IRemoteFileNameProvider _remoteFileNameProvider;
        private readonly ILogger _logger;
        private readonly IMultiDbRunnerProvider _multiDbRunnerProvider;
        private readonly IDatabaseBackupService _backupDatabase;
        public DatabaseBackupTask IbardBackupTask { get; set; }
        public string FileToSendPath { get; set; }
        public Guid TransferGroupId { get; set; }
        public long RemoteUploadFolderId { get; set; }
        public BackupInformationData DumpFileData { get; set; }
        public string ProfileTemporaryPath { get; set; }
        public string BackupBusinessProcessKey { get; set; }
        public bool WasTransferGroupClosed { get; set; }
        /// <summary>
        /// Assigned only after a completed upload; the paths that return Next after an error leave
        /// it unassigned.
        /// </summary>
        public long RemoteDumpFileId { get; set; }
        public IBackupProcessInformationState BackupInformation { get; set; }
        public string ProcessId { get; set; }
        /// <summary>
        /// Explicit remote file name. When null, the name provider builds one from DumpFileData.
        /// </summary>
        public string RemoteFileName { get; set; }

        public SendFileToRsyncStep(IDatabaseBackupTransferTasksFactory taskFactory,
            ISourceAccessManager accessManager,
            ITransferTasksManager taskManager,
            IRSyncConnector rsync, ITransferGroupInformationProvider transferGroupInformationProvider,
            ILogger logger,
            ISynchronizationProvider<SendFileToRsyncStep> synchro, Helpers.ILoggedUserContext userContext,
            IWorkflowCancellation workflowCancellation,
            IBackupInformationWriterFactory backupInformationWriterFactory,
            IRemoteFileNameProvider remoteFileNameProvider,
            IMultiDbRunnerProvider multiDbRunnerProvider, IDatabaseBackupService backupDatabase)
        {
            _accessManager = accessManager;
            _tasksManager = taskManager;
            _tasksFactory = taskFactory;
            _rsync = rsync;
            _transferGroupInformationProvider = transferGroupInformationProvider;
            _logger = logger;
            _synchro = synchro;
            _userContext = userContext;
            _workflowCancellation = workflowCancellation;
            _backupInformationWriterFactory = backupInformationWriterFactory;
            _remoteFileNameProvider = remoteFileNameProvider;
            // Starts false; a finished upload closes the group (see RunAsync).
            WasTransferGroupClosed = false;
            _multiDbRunnerProvider = multiDbRunnerProvider;
            _backupDatabase = backupDatabase;
        }

        public async Task<ExecutionResult> RunAsync(IStepExecutionContext context)
        {
            IDatabaseBackupInformationWriter<DatabaseBackupProcessInformation> informationWriter = _backupInformationWriterFactory.GetWriter(BackupInformation);
            // Stays null until GetTransferGroup returns, so handlers for failures before that
            // point pass null to MarkTransferAsError, which then only logs a warning.
            ITransferGroup transferGroup = null;
            bool synchroAcquired = false;
            try
            {
                _logger.Debug("{message} {processId}", "Rsync: Sending file started", ProcessId);
                // Only the per-process token is checked here, not the user-auth token. The
                // exception thrown is caught by this method's DatabaseBackupException handler,
                // which may reassert a full backup before rethrowing.
                if (_workflowCancellation.GetCancellationToken(BackupBusinessProcessKey).IsCancellationRequested)
                {
                    _logger.Debug("{message} {processId}", "Cancellation requested - not done", ProcessId);
                    throw new DatabaseBackupException(BackupEvent.UploadCancelledByTheUser);
                }
                _workflowCancellation.PerformBackupTaskActionIfNeeded(BackupBusinessProcessKey);
                // Acquired inside the try; the finally block releases it once it has been taken.
                await _synchro.Acquire();
                synchroAcquired = true;

                // Assigned only once the upload has Completed; read after the using blocks to get
                // the remote file id.
                IDatabaseBackupUploadTransferTask task = null;
                // MarkTransferAsError tolerates a null group; the upload below does not.
                transferGroup = _transferGroupInformationProvider.GetTransferGroup(TransferGroupId);
                // The wrapped path feeds both the source connection and the file info passed to
                // the task factory.
                IBardLocalPath fileToSend = IBardLocalPath.Wrap(FileToSendPath, _logger);
                // The source connection and the upload token are disposed when the block ends,
                // including when the inner handlers rethrow.
                using (ISourceConnection sourceConnection = _accessManager.CreateConnection(fileToSend))
                using (ITransferToken token = _tasksManager.GetUploadToken())
                {
                    _logger.Trace("{message} {processId}", "Rsync: Sending file synchro acquired - started", ProcessId);
                    // The factory adds the task to the transfer group; it is uploaded into the
                    // remote folder that the backup run was started for.
                    var backupUploadTask = _tasksFactory.CreateUploadDatabaseBackupTask(sourceConnection.GetInfo(fileToSend), token,
                        RemoteFileName ?? _remoteFileNameProvider.GetRemoteFileName(DumpFileData), IbardBackupTask, DumpFileData,
                        transferGroup, RemoteUploadFolderId, _workflowCancellation, BackupBusinessProcessKey);
                    try
                    {
                // Success is judged afterwards by the task's Status. If the task is not Completed
                // and no LastException is recorded, UploadCancelledByUserException is raised.
                _tasksManager.ExecuteTasksImmediately(new List<IUploadTransferTask> { backupUploadTask });
                // A task that did not complete was stopped; its last exception tells why.
                if (backupUploadTask.Status != TransferStatus.Completed)
                    throw backupUploadTask.LastException ?? new RsyncCommunication.UploadCancelledByUserException();
                task = backupUploadTask;
                // The finished upload leaves its group, which then closes with this run's outcome, so the
                // close step has no group left to close.
                transferGroup.SetTransferProcessInformationOutcomeProvider(BackupInformation);
                RemoveTransferTaskFromTransferGroup(transferGroup, backupUploadTask.Id);
                // CloseTransferGroupStep has a property of the same name that skips unregistering
                // when true.
                WasTransferGroupClosed = true;
                _logger.Debug("{message} {processId}", "Rsync: Sending file finished", ProcessId);
            }
            catch (RsyncCommunication.UploadCancelledByUserException)
            {
                // Both inner handlers take the upload task out of the group before rethrowing. The
                // helper logs its own removal errors, so the original exception still propagates.
                // The cancellation then reaches the outer handler of the same type, while an
                // RSyncException has no outer handler of its own and ends in the general one.
                _logger.Error("{message} {processId}", "Rsync has been stopped by user", ProcessId);                
                RemoveTransferTaskFromTransferGroup(transferGroup, backupUploadTask.Id);
                throw;
            } catch(RsyncCommunication.Exceptions.RSyncException) {
                _logger.Error("{message} {processId}", "Rsync has been stopped due to an inner error", ProcessId);                
                RemoveTransferTaskFromTransferGroup(transferGroup, backupUploadTask.Id);
                throw;
            }
                }
                // RemoteFileId is nullable. A null here throws and is handled by the general catch
                // as a sending error.
                RemoteDumpFileId = task.RemoteFileId.Value;

                informationWriter.AddInformation(BackupEvent.BackupStepFinished_RsyncSendingStepOk);
                return ExecutionResult.Next();
            }
            catch (TransferGroupNotFoundException ex)
            {
                // do not rethrow to the task - next workflow steps may need to be run
                informationWriter.AddWarning(BackupEvent.SendingFileError);
                // RemoteDumpFileId is left unassigned and no transfer error is sent on this path.
                _logger.Error(ex, "{message} {processId}", "Rsync: Transfer group removed in the middle of process: {message}", ProcessId);                
                return ExecutionResult.Next();
            }
            catch (RsyncCommunication.UploadCancelledByUserException ex)
            {
                // No MarkTransferAsError here: a user cancellation is recorded only as
                // this-execution information before being wrapped.
                _logger.Error("{message} {processId}", "Rsync has been stopped due to upload cancellation", ProcessId);                
                informationWriter.AddGenericInformation(BackupEvent.UploadCancelledByTheUser, BackupEvent.Unknown, InformationType.ThisExecution);
                throw new DatabaseBackupException(BackupEvent.UploadCancelledByTheUser, ex);
            }
            catch (MSSqlServerBackup.Exceptions.UploadCancelledByNetworkErrorsException  ex)
            {
                
                // Network failures are reported as NoInternetConnection before the wrap. No full
                // backup is reasserted on this path.
                MarkTransferAsError(transferGroup, CoreStructure.MultiTaskTransferInformation.Model.StateEvent.IssueReason.NoInternetConnection);
                _logger.Error("{message} {processId}", "Rsync has been stopped due to network error", ProcessId);                
                throw new DatabaseBackupException(BackupEvent.UploadCancelledByNetworkErrors, ex);
            } 
            catch (DatabaseBackupException ex)
            {
                // This handler sees only DatabaseBackupExceptions thrown inside the try, such as
                // the cancellation check at the top. The wrapped exceptions thrown by sibling
                // handlers are not caught again here.
                await ReassertFullBackupIfFullUploadFailed();
                throw;
            }
            catch (EncryptionKeyNotFound ex)
            {
                // Reported as NoEncryptionKey and wrapped as SendingFileError, without reasserting
                // a full backup.
                MarkTransferAsError(transferGroup, CoreStructure.MultiTaskTransferInformation.Model.StateEvent.IssueReason.NoEncryptionKey);
                _logger.Info("{message} {processId}", "Rsync: encryption key not found: {@message}", ProcessId);                
                throw new DatabaseBackupException(BackupEvent.SendingFileError, ex);
            }
            catch (FileNotFoundException ex)
            {
                // FileNotFoundException is an IOException, so this handler takes it before the
                // file-lock filter below. The workflow continues with Next and no transfer error
                // is sent.
                informationWriter.AddInformation(BackupEvent.SendingFileError, BackupEvent.ERROR);
                await ReassertFullBackupIfFullUploadFailed();
                _logger.Error(ex, "{message} {processId}", "Rsync: File to sent not found: {message}", ProcessId);                
                return ExecutionResult.Next();
            }
            catch (IOException ex) when (IsFileLockException(ex))
            {
                // can't rename source file on local backup subsystem, probably because backup is running for this database
                informationWriter.AddGenericInformation(BackupEvent.BackupStepFinished_SourceFileAlreadyLocked, BackupEvent.Unknown, InformationType.ThisExecution);
                _logger.Error(ex,
                    "{message} {processId}", "Rsync: Path to file {path} already being used, is this backup already running", ProcessId,
                    DumpFileData);   
                    
                // Reported as FileLocked. Other IOExceptions fail the when filter and reach the
                // general handler below.
                MarkTransferAsError(transferGroup, CoreStructure.MultiTaskTransferInformation.Model.StateEvent.IssueReason.FileLocked);
                throw new DatabaseBackupException(BackupEvent.BackupStepFinished_SourceFileAlreadyLocked, ex);
            }
            catch (Exception ex)
            {
                // Logs the error, reasserts a full backup when the dump was full, then reports the
                // reason chosen by BackupExceptionHandler before wrapping.
                informationWriter.AddInformation(BackupEvent.SendingFileError, BackupEvent.ERROR);
                _logger.Error(ex, "{message} {processId}", "Rsync: Failed to send file to remote server", ProcessId);
                await ReassertFullBackupIfFullUploadFailed();
                MarkTransferAsError(transferGroup, BackupExceptionHandler.DecideIssueReasonForException(ex));
                throw new DatabaseBackupException(BackupEvent.SendingFileError, ex);
            }
            finally
            {
                if (synchroAcquired)
                {
                    await _synchro.Release();
                    _logger.Trace("{message} {processId}", "Rsync: Sending file synchro released", ProcessId);
                }
            }
        }

        /// Reasserts IbardBackupTask.ForceFullBackup when the failed upload was a full backup.
        private async Task ReassertFullBackupIfFullUploadFailed()
        {
            try
            {
                // A null DumpFileData compares unequal to Full, so it also returns here without
                // touching the task.
                if (DumpFileData?.Type != DBBackupType.Full)
                    return;

                IbardBackupTask.ForceFullBackup = true;
                // The flag is persisted right away, before the caller rethrows or continues.
                await _backupDatabase.UpdateTaskData(IbardBackupTask);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so they never replace the exception the caller
                // is handling.
                _logger.Error(ex, "{message} {processId}",
                    "Failed to re-assert ForceFullBackup after out-of-account-space full failure", ProcessId);
            }
        }

        /// <summary>
        /// Compares the exception's HRESULT with one fixed value; any other IOException is not
        /// treated as a lock.
        /// </summary>
        private static bool IsFileLockException(IOException ex) =>
            Marshal.GetHRForException(ex) == -2147024864;

        /// <summary>
        /// Swallows and logs its own failures so the calling catch can still rethrow the original
        /// exception.
        /// </summary>
        private void RemoveTransferTaskFromTransferGroup(ITransferGroup transferGroup, Guid backupUploadTaskId)
        {
            try
            {
                transferGroup.DeleteTransferTask(backupUploadTaskId);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "{message}", "Error removing transfer task from transfer group");
            }
        }

        private void MarkTransferAsError(ITransferGroup transferGroup, CoreStructure.MultiTaskTransferInformation.Model.StateEvent.IssueReason reason)
        {
            if(transferGroup == null)
            {
                _logger.Warn("{message} {transferGroupId} {processId}", "Cannot send message about backup error - transferGroup is not set", TransferGroupId, ProcessId);
                return;
            }
            // Uses the group's own TransferGroupId rather than the step property, and tags the
            // error with action type FileUpload.
            var errorInfo = new CoreStructure.MultiBackupTask.State.Model.TransferInfo.ErrorOrWarningInfo(
            transferGroup.TransferGroupId, 
            ApiControllers.Status.StatusOutcome.Error, 
            reason,
            CoreStructure.MultiBackupTask.State.Model.BackupAction.ActionType.TypeName.FileUpload);
            transferGroup.SendTransferInfo(
                errorInfo);
        }

        private string GetUploadedFileSize() => $"{new FileInfo(FileToSendPath).Length}";
    }
}
