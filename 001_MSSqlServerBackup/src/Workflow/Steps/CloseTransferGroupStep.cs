/*
 * Final workflow step for a backup run. It detaches the run's transfer group from rsync
 * registration by unregistering it with a Successful status, unless an earlier step has already
 * let the group close (WasTransferGroupClosed). In both cases it then records the closing-ok event
 * in the run's backup information. Any exception becomes a warning event plus a log entry, and the
 * step still returns Next so that later steps run.
 */
using System;
using System.Threading.Tasks;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using CoreStructure.TransferTasksManagement;
using MSSqlServerBackup.BackupConfiguration;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using BackupInformationWriterFactory = MSSqlServerBackup.Workflow.State.BackupInformationWriterFactory;
using NLog;
using WorkflowCore.Interface;
using WorkflowCore.Models;
using SynchDb;

namespace MSSqlServerBackup.Workflow.Steps
{
    public class CloseTransferGroupStep : IStepBody
    {
        private readonly ITranferGroupInRsyncRegistrationManager TransferGroupRegistrationManager;
        private readonly ILogger _logger;
        private readonly BackupInformationWriterFactory _backupInformationWriterFactory;
        public Guid TransferGroupId { get; set; }
        public string ProcessId { get; set; }
        public long BackupId { get; set; }
        public string ProfileTempPath { get; set; }
        public DatabaseBackupTask IbardBackupTask { get; set; }
        public IBackupProcessInformationState BackupInformation { get; internal set; }
        public MultiDbTaskOccurrenceIdentity MultiDbTaskOccurrenceLocalId { get; set; }
        /// <summary>
        /// When true, UnregisterFromRsync is skipped because the group is treated as already
        /// closed.
        /// </summary>
        public bool WasTransferGroupClosed { get; set; }

        public CloseTransferGroupStep(
            ITranferGroupInRsyncRegistrationManager transferGroupRegistrationManager, 
            ILogger logger,
            BackupInformationWriterFactory backupInformationWriterFactory)
        {
            TransferGroupRegistrationManager = transferGroupRegistrationManager;
            _logger = logger;
            _backupInformationWriterFactory = backupInformationWriterFactory;
        }

        public async Task<ExecutionResult> RunAsync(IStepExecutionContext context)
        {
            // The writer is fetched before the try, so a failure here is not turned into a warning
            // and escapes the step.
            var informationWriter = _backupInformationWriterFactory.GetWriter(BackupInformation);
            try
            {
                _logger.Debug("{message} {transferGroupId} {processId}", "Started removing transfer group", TransferGroupId, ProcessId);
                // The ok event below is written whether or not unregistering ran, so a skipped
                // close still reads as a successful close step.
                if (!WasTransferGroupClosed)
                {
                    // The status passed is fixed at Successful. The task, temp path and occurrence
                    // id are handed on together with the group id.
                    await TransferGroupRegistrationManager.UnregisterFromRsync(
                        TransferGroupId, TransferGroupDetailedStatus.Successful, 
                        BackupInformation, IbardBackupTask, 
                        ProfileTempPath, MultiDbTaskOccurrenceLocalId);
                }
                informationWriter.AddInformation(
                    BackupEvent.BackupFinishedStep_ClosingTransferGroupOk);
                return ExecutionResult.Next();
            }
            catch (Exception ex)
            {
                // Failures never stop the workflow: the error is recorded as a warning event and a
                // log warning, and Next is still returned.
                informationWriter.AddWarning(BackupEvent.ErrorClosingTransferGroup);
                _logger.Warn(ex, "{message} {transferGroupId} {processId}", "Error closing transfer group", TransferGroupId, ProcessId);
                return ExecutionResult.Next();
            }
        }

    }
}
