/*
 * Asks the cancellation service to ensure that the token registered under this run's ProcessKey is
 * removed. The work is synchronous and wrapped in Task.FromResult. Any exception becomes a warning
 * event and a log entry, and the step still returns Next so later steps run.
 */
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using BackupInformationWriterFactory = MSSqlServerBackup.Workflow.State.BackupInformationWriterFactory;
using NLog;
using System;
using System.Threading.Tasks;
using WorkflowCore.Interface;
using WorkflowCore.Models;

namespace MSSqlServerBackup.Workflow.Steps
{
    public class RemoveCancellationTokenStep : IStepBody
    {
        private readonly IWorkflowCancellation _workflowCancellation;
        private readonly ILogger _logger;
        private readonly BackupInformationWriterFactory _backupInformationWriterFactory;
        public Guid TransferGroupId { get; set; }
        /// <summary>
        /// Key that identifies the token to remove. ProcessId is used only in log messages.
        /// </summary>
        public string ProcessKey { get; set; }
        public string ProcessId { get; set; }
        public IBackupProcessInformationState BackupInformation { get; internal set; }
        public RemoveCancellationTokenStep(
            IWorkflowCancellation workflowCancellation, 
            ILogger logger,
            BackupInformationWriterFactory backupInformationWriterFactory)
        {
            this._workflowCancellation = workflowCancellation;
            _logger = logger;
            _backupInformationWriterFactory = backupInformationWriterFactory;
        }
        
        public Task<ExecutionResult> RunAsync(IStepExecutionContext context)
        {
            // Obtained outside the try, so only failures in the removal itself are turned into
            // warnings.
            var informationWriter = _backupInformationWriterFactory.GetWriter(BackupInformation);
            try
            {
                _logger.Debug("{message} {processId}", "Removing cancellation token started", ProcessId);
                _workflowCancellation.EnsureCancellationTokenIsRemoved(ProcessKey);
                // The result is already completed when returned, since the method does no
                // awaiting.
                return Task.FromResult(ExecutionResult.Next());
            }
            catch (Exception e)
            {
                informationWriter.AddWarning(BackupEvent.ErrorRemovingCancellationToken);
                _logger.Warn(e, "{message} {processId}", "Error: Removing cancellation token", ProcessId);
                return Task.FromResult(ExecutionResult.Next());
            }
        }
    }
}
