/*
 * Workflow step that deletes one file and never fails the workflow: cancellation and deletion
 * errors alike are recorded as a warning on the backup information, logged, and followed by the
 * next step.
 */
using System.IO;
using System.Threading.Tasks;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using BackupInformationWriterFactory = MSSqlServerBackup.Workflow.State.BackupInformationWriterFactory;
using NLog;
using RsyncCommunication;
using WorkflowCore.Interface;
using WorkflowCore.Models;

namespace MSSqlServerBackup.Workflow.Steps;

public class RemoveFileStep : IStepBody
{
    private readonly ILogger _logger;
    private readonly BackupInformationWriterFactory _writerFactory;
    private readonly IWorkflowCancellation _workflowCancellation;
    public string FileToRemovePath { get; set; }
    public IBackupProcessInformationState BackupInformation { get; set; }
    public string ProcessId { get; set; }

    public RemoveFileStep(ILogger logger, BackupInformationWriterFactory writerFactory, IWorkflowCancellation workflowCancellation)
    {
        _logger = logger;
        _writerFactory = writerFactory;
        _workflowCancellation = workflowCancellation;
    }

    public Task<ExecutionResult> RunAsync(IStepExecutionContext context)
    {
        _logger.Info("{message} {filePath} {processId}", "Remove file step:", FileToRemovePath, ProcessId);

        // The writer is obtained before the try so the catch block can use it; an exception from
        // GetWriter itself is not caught.
        var databaseBackupInformationWriter = _writerFactory.GetWriter(BackupInformation);

        try
        {
            // Cancellation is raised as an exception only so that the catch below handles it,
            // which skips the deletion and records a warning instead of stopping the workflow.
            if (_workflowCancellation.GetUserAuthCancellationToken().IsCancellationRequested)
                throw new UploadCancelledByUserException();

            // File.Delete does not throw when the file is missing from an existing directory, so a
            // file that is already gone produces no warning.
            File.Delete(FileToRemovePath);
        }
        catch (System.Exception ex)
        {
            databaseBackupInformationWriter.AddWarning(BackupEvent.ErrorRemovingBackupFile);
            _logger.Warn(ex, "{message} {filePath} {processId}", "Error removing file", FileToRemovePath, ProcessId);
        }

        return Task.FromResult(ExecutionResult.Next());
    }
}
