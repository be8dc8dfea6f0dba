/*
 * Tells the multi-database task runner that owns this backup task that the task has finished, and
 * passes along the remote id of the uploaded dump file. The runner is looked up by the task's
 * RemoteId on each run. A failure in the lookup or in the call is recorded as a warning event and
 * logged, and the step still returns Next so the workflow carries on.
 */
using System;
using System.Threading.Tasks;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using CoreStructure.MultiTaskTransferInformation.Interface;
using MSSqlServerBackup.BackupConfiguration;
using BackupInformationWriterFactory = MSSqlServerBackup.Workflow.State.BackupInformationWriterFactory;
using NLog;
using WorkflowCore.Interface;
using WorkflowCore.Models;

namespace MSSqlServerBackup.Workflow.Steps
{
    public class InformFinishedStep : IStepBody
    {
        private readonly IMultiDbRunnerProvider _multiDatabaseBackupRunnerProvider;
        private readonly ILogger _logger;
        private readonly BackupInformationWriterFactory _backupInformationWriterFactory;
        public Guid TransferGroupId { get; set; }
        public string ProcessId { get; set; }
        public DatabaseBackupTask IbardBackupTask { get; set; }
        public IBackupProcessInformationState BackupInformation { get; internal set; }
        /// <summary>
        /// Remote id of the uploaded dump file, passed unchanged to InformFinished. It is 0 when
        /// nothing assigns it.
        /// </summary>
        public long DumpFileRemoteId { get; set; }

        public InformFinishedStep(IMultiDbRunnerProvider multiDbRunnerProvider, 
            ILogger logger, BackupInformationWriterFactory backupInformationWriterFactory)
        {
            _multiDatabaseBackupRunnerProvider = multiDbRunnerProvider;
            _logger = logger;
            _backupInformationWriterFactory = backupInformationWriterFactory;
        }

        public async Task<ExecutionResult> RunAsync(IStepExecutionContext context)
        {
            // Obtained outside the try, so only failures in the lookup and the call are reduced to
            // warnings.
            var informationWriter = _backupInformationWriterFactory.GetWriter(BackupInformation);
            try
            {
                _logger.Debug("{message} {processId}", "Started informing database task runner that backup task has finished", ProcessId);
                // RemoteId is nullable. A null value throws on .Value and lands in the catch below
                // as a warning instead of failing the workflow.
                var multiDbTaskRunner = _multiDatabaseBackupRunnerProvider.GetMultiDbTaskRunnerByBackupRemoteId(IbardBackupTask.RemoteId.Value);
                await multiDbTaskRunner.InformFinished(IbardBackupTask.RemoteId.Value, this.DumpFileRemoteId);
                return ExecutionResult.Next();
            }
            catch (Exception ex)
            {
                informationWriter.AddWarning(BackupEvent.ErrorInformingMultiDatabaseTaskRunnerThatBackupHasFinished);
                _logger.Warn(ex, "{message} {processId}", "Error: Informing database task runner that backup task has finished", ProcessId);
                return ExecutionResult.Next();
            }
        }
    }
}
