/*
 * Produces a full PostgreSQL dump for one database backup task as a workflow step. RunAsync first
 * checks both the per-process and the user-auth cancellation tokens, then enters a synchronization
 * block and calls TryDoBackup. TryDoBackup runs the dump service, renames the temporary file,
 * saves the task's start time and publishes the dump path and data on the step's properties. Every
 * failure inside the block is reported to the transfer group with an issue reason and rethrown as
 * a DatabaseBackupException, so this step stops the workflow on error. The lock is released in
 * finally whatever the outcome.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ApiControllers;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Models;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using CoreStructure.MultiTaskTransferInformation.Interface;
using CoreStructure.PostgreSQLBackup.Backup;
using CoreStructure.PostgreSQLBackup.Helpers;
using CoreStructure.TransferTasksManagement;
using MSSqlServerBackup.BackupConfiguration;
using MSSqlServerBackup.Workflow.Services.Impl;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using NLog;
using RsyncCommunication;
using SynchDb.DomainReposities.BackupConfiguration.DatabaseBackupServices;
using WorkflowCore.Interface;
using WorkflowCore.Models;

namespace MSSqlServerBackup.Workflow.Steps
{
    public class PostgresDumpDatabaseStep : IStepBody
    {
        private readonly ISynchronizationProvider<DumpDatabaseStep> _synchronizationProvider;
        private readonly IDatabaseBackupService _backupDatabase;
        private readonly ITransferGroupInformationProvider _transferGroupInformationProvider;
        private readonly IWorkflowCancellation _workflowCancellation;
        private readonly ILogger _logger;
        private readonly IBackupInformationWriterFactory _backupInformationWriterFactory;
        private readonly IPostgresBackupService _backupService;
        private readonly IFileNamesProvider _fileNamesProvider;

        public string ProcessId { get; set; }
        public DatabaseBackupTask BackupTask { get; set; }
        public string DumpFilePath { get; set; }
        public string ProfileTemporaryPath { get; set; }
        /// <summary>
        /// Filled by TryDoBackup only on success. DumpFilePath holds the final path of the same
        /// data.
        /// </summary>
        public BackupInformationData BackupData { get; internal set; }
        public Guid TransferGroupId { get; set; }
        public IBackupProcessInformationState BackupInformation { get; set; }
        public string BackupProcessKey { get; set; }
        public ServerInfo ServerMultiTaskModel { get; set; }
        public PostgresConfigApiModel PostgresConfig { get; set; }

        public PostgresDumpDatabaseStep(
            ISynchronizationProvider<DumpDatabaseStep> synchronizationProvider,
            IDatabaseBackupService backupDatabase,
            ITransferGroupInformationProvider transferGroupInformationProvider,
            IWorkflowCancellation workflowCancellation,
            ILogger logger,
            IBackupInformationWriterFactory backupInformationWriterFactory,
            IPostgresBackupService backupService,
            IFileNamesProvider fileNamesProvider)
        {
            _synchronizationProvider = synchronizationProvider;
            _backupDatabase = backupDatabase;
            _transferGroupInformationProvider = transferGroupInformationProvider;
            _workflowCancellation = workflowCancellation;
            _logger = logger;
            _backupInformationWriterFactory = backupInformationWriterFactory;
            _backupService = backupService;
            _fileNamesProvider = fileNamesProvider;
        }

        public async Task<ExecutionResult> RunAsync(IStepExecutionContext context)
        {
            var informationWriter = _backupInformationWriterFactory.GetWriter(BackupInformation);
            _logger.Info("{message} {processId}", "Started dump verification", ProcessId);
            informationWriter.AddInformation(BackupEvent.BackupStepStarted_Verification);
            // This check sits before the synchronization block and the try, so a cancelled run
            // throws without acquiring the lock or reporting to the transfer group.
            if (_workflowCancellation.GetCancellationToken(BackupProcessKey).IsCancellationRequested ||
                _workflowCancellation.GetUserAuthCancellationToken().IsCancellationRequested)
            {
                throw new DatabaseBackupException(BackupEvent.UploadCancelledByTheUser);
            }
            _workflowCancellation.PerformBackupTaskActionIfNeeded(BackupProcessKey);
            _logger.Debug("{message} {processId}", "Dump database started", ProcessId);
            // The provider is typed by DumpDatabaseStep, not by this class. The lock is held for
            // the whole dump and released in finally.
            await _synchronizationProvider.Acquire();
            _logger.Trace("{message} {processId}", "Dump database entered synchronization block", ProcessId);
            var info = _transferGroupInformationProvider.GetTransferInformation(TransferGroupId);
            try
            {
                // DateTime.Now becomes the backup time handed to the dump service. The returned
                // data is ignored here because TryDoBackup also stores it on the step.
                await TryDoBackup(BackupTask, DateTime.Now, info);
                return ExecutionResult.Next();
            }
            catch (UploadCancelledByUserException ex)
            {
                // Handler order matters. The two specific exception types map to fixed issue
                // reasons, and anything else is classified by BackupExceptionHandler before the
                // same wrap-and-rethrow.
                MarkError(info, CoreStructure.MultiTaskTransferInformation.Model.StateEvent.IssueReason.UserCanceled);
                throw new DatabaseBackupException(BackupEvent.UploadCancelledByTheUser, ex);
            }
            catch (CoreStructure.RestoreServices.Exceptions.DataBaseNotFoundException ex)
            {
                MarkError(info, CoreStructure.MultiTaskTransferInformation.Model.StateEvent.IssueReason.DatabaseNotFound);
                throw new DatabaseBackupException(BackupEvent.DatabaseNotFound, ex);
            }
            catch (Exception ex)
            {
                MarkError(info, BackupExceptionHandler.DecideIssueReasonForException(ex));
                throw  new DatabaseBackupException(  BackupEvent.ErrorMakingDump, ex);
            }
            finally
            {
                await _synchronizationProvider.Release();
                _logger.Trace("{message} {processId}", "dump database step left synchronization block", ProcessId);
            }
        }

        /// <summary>
        /// Called by RunAsync while the lock is held. It marks the group as MakingDump before the
        /// dump starts, so status reflects the dump even if it then fails.
        /// </summary>
        public async Task<BackupInformationData> TryDoBackup(DatabaseBackupTask task, DateTime backupTime, ITransferInformation transferGroup)
        {
            transferGroup.Status = TransferGroupDetailedStatus.MakingDump;
            var cancellationToken = _workflowCancellation.GetCancellationToken(BackupProcessKey);
            PostgresBackupAdditionalInfo postgresBackupInfo = new PostgresBackupAdditionalInfo(ServerMultiTaskModel, PostgresConfig);

            // Sets the start time on BackupTask, not on the task parameter; RunAsync passes
            // BackupTask, so both are the same object. The value is persisted by UpdateTaskData
            // once the dump has finished.
            BackupTask.LastBackupStartTime = DateTime.Now;
            var backupInformationData = await _backupService.TryToDoBackup(task, backupTime, ProfileTemporaryPath, transferGroup, postgresBackupInfo, cancellationToken);
            // A null result from the dump service counts as a failure and surfaces through
            // RunAsync's general catch as ErrorMakingDump.
            var data = backupInformationData ?? throw new ArgumentNullException("data");
            // Every dump made by this step is marked Full. SendFileToRsyncStep's failure handling
            // checks its dump data for this type before forcing a full backup.
            data.Type = DBBackupType.Full;
            var dumpFileSizeText = "Could not determine file size";
            // The size lookup serves only the log line. If it does not complete, dumpFileSizeText
            // keeps its fallback text and the step goes on.
            _logger.Swallow(() => {
                var fi = new FileInfo(data?.PathToFile);
                dumpFileSizeText = $"{fi.Length}";
            } );
            _logger.Info("{message} {fileSizeB} {dumpFilePath} {processId}", "Dump has finished",  dumpFileSizeText, data?.PathToFile,  ProcessId);
            // DumpFilePath is read from data after this rename, so it reflects whatever path the
            // rename leaves in data.
            _fileNamesProvider.ChangeNameFromTmp(data);
            await _backupDatabase.UpdateTaskData(BackupTask);
            DumpFilePath = data.PathToFile;
            BackupData = data;
            return data;
        }

        /// <summary>
        /// Reports an Error outcome with action type DatabaseBackup for the step's TransferGroupId;
        /// RunAsync's catches call it before wrapping the exception.
        /// </summary>
        private void MarkError(ITransferInformation info, CoreStructure.MultiTaskTransferInformation.Model.StateEvent.IssueReason reason)
        {
            info.SendTransferInfo(
                new CoreStructure.MultiBackupTask.State.Model.TransferInfo.ErrorOrWarningInfo(
                    this.TransferGroupId, 
                    ApiControllers.Status.StatusOutcome.Error, 
                    reason,
                    CoreStructure.MultiBackupTask.State.Model.BackupAction.ActionType.TypeName.DatabaseBackup));
        }
    }
}
