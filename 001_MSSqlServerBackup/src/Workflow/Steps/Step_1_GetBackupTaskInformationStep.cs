/*
 * First step of the backup workflow. It records a BackupStarted event on the backup information,
 * then loads the backup task for CymevelBackupTaskRemoteId from the local database backup service.
 * A missing task counts as a failure, and every failure in loading leaves the step as a
 * DatabaseBackupException with ErrorGettingInformationAboutDatabaseTask. On success the task is
 * exposed through BackupTask for later steps.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using NLog;
using System;
using System.Threading.Tasks;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using WorkflowCore.Interface;
using WorkflowCore.Models;
using SynchDb.DomainReposities.BackupConfiguration.DatabaseBackupServices;


namespace MSSqlServerBackup.Workflow.Steps;

public class Step_1_GetBackupTaskInformationStep : IStepBody
{
    /// <summary>
    /// Backing field of BackupTask, written only after a successful retrieval.
    /// </summary>
    private IDatabaseBackupTask backupTask;

    private readonly IDatabaseBackupService _databaseBackupService;

    private readonly ILogger _logger;

    private readonly IBackupInformationWriterFactory _backupInformationWriterFactory;
    public IDatabaseBackupTask BackupTask {  get { return backupTask; } set { backupTask = value; } }
    public IBackupProcessInformationState BackupInformation { get; set; }
    public long CymevelBackupTaskRemoteId { get; set; }
    public string ProcessId { get; set; }

    public Step_1_GetBackupTaskInformationStep(IDatabaseBackupService configuration, ILogger logger,
        IBackupInformationWriterFactory backupInformationWriterFactory)
    {
        _databaseBackupService = configuration;
        _logger = logger;
        _backupInformationWriterFactory = backupInformationWriterFactory;
    }

    public async Task<ExecutionResult> RunAsync(IStepExecutionContext context)
    {
        // Runs outside the try, so the started event is recorded even when retrieval fails, and an
        // exception here is not wrapped.
        InformBackupStarted();
        
        try
        {
            await RetrieveBackupTask();
            // Wrapping Next in Task.FromResult and awaiting it yields the same result as returning
            // Next directly.
            return await Task.FromResult(ExecutionResult.Next());
        }
        catch (Exception ex)
        {
            // Every exception is wrapped, including the DatabaseBackupException from
            // ValidateBackupTask, which thus ends up as the inner exception of a second one with
            // the same event.
            throw new DatabaseBackupException(BackupEvent.ErrorGettingInformationAboutDatabaseTask, ex);
        }
    }

    private void InformBackupStarted()
    {
        var databaseBackupInformationWriter = _backupInformationWriterFactory.GetWriter(BackupInformation);

        databaseBackupInformationWriter.AddInformation(BackupEvent.BackupStarted, BackupEvent.Unknown);
    }

    private async Task RetrieveBackupTask()
    {
        _logger.Info("{message} {backupTaskRemoteId} {processId}", "Started getting task information",
            CymevelBackupTaskRemoteId, ProcessId);

        var interestingTask = await GetBackupTaskFromLocalDatabase();

        ValidateBackupTask(interestingTask);

        _logger.Info("{message} {processId}", "Retrieved backup task successfully", ProcessId);

        // Assigned only after validation, so this step never sets BackupTask to null.
        BackupTask = interestingTask;
    }

    private async Task<IDatabaseBackupTask> GetBackupTaskFromLocalDatabase() => await _databaseBackupService.GetDatabaseBackupTask(CymevelBackupTaskRemoteId);

    /// <summary>
    /// Only a null result is rejected; the task's contents are not checked.
    /// </summary>
    private static void ValidateBackupTask(IDatabaseBackupTask interestingTask)
    {
        if (interestingTask == null)
        {
            throw new DatabaseBackupException(BackupEvent.ErrorGettingInformationAboutDatabaseTask);
        }
    }
}
