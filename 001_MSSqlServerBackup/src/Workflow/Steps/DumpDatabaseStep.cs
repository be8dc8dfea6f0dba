/*
 * Produces a SQL Server dump file for one database backup task as a workflow step, and runs the
 * work while holding a shared synchronization lock. RunAsync takes the lock, calls BackupDatabase
 * and turns each failure into a DatabaseBackupException after marking an error for the transfer
 * group. It releases the lock in every case. BackupDatabase picks full, differential or
 * transaction log from the options, the task counters and the ForceFullBackup flag. It checks LSN
 * integrity before and after the dump, renames the dump file, then writes the new LSNs into
 * BackupTask and saves it. A failed differential backup is retried once as a full backup unless
 * the options say Skip.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MSSqlServerBackup.BackupConfiguration;
using MSSqlServerBackup.Constants;
using MSSqlServerBackup.Exceptions;
using MSSqlServerBackup.MSSqlServerDbFacade.Interfaces;
using MSSqlServerBackup.Services;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using NLog;
using RsyncCommunication;
using System.ComponentModel;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.MSSqlServerBackup.DbFacadeInterfaces;
using static CoreStructure.MultiBackupTask.State.Model.BackupAction;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Models;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using CoreStructure.MultiTaskTransferInformation.Model;
using CoreStructure.TaskScheduler;
using CoreStructure.TransferTasksManagement;
using WorkflowCore.Interface;
using WorkflowCore.Models;
using SynchDb.DomainReposities.BackupConfiguration.DatabaseBackupServices;
using MSSqlServerBackup.Workflow.Services.Impl;
using System.Threading;
using NLog.Extensions.Logging;

namespace MSSqlServerBackup.Workflow.Steps;

/// <summary>
/// The workflow engine sets the public properties before RunAsync as step inputs, and reads
/// DumpFilePath and BackupData back as outputs after a successful run.
/// </summary>
public class DumpDatabaseStep : IStepBody
{
    private readonly ISynchronizationProvider<DumpDatabaseStep> _synchronizationProvider;
    private readonly IDatabaseBackupService _backupDatabase;
    private readonly ISmoWrapper _smoWrapper;
    private readonly ITransferGroupInformationProvider _transferGroupInformationProvider;
    private readonly IWorkflowCancellation _workflowCancellation;
    private readonly ILogger _logger;
    private readonly IBackupInformationWriterFactory _backupInformationWriterFactory;
    private readonly IBackupIntegrityValidator _backupIntegrityValidator;
    private readonly IErrorOrWarningSender _errorOrWarningSender;
    /// <summary>
    /// Not readonly because RunAsync assigns it at the start of each run from the current
    /// BackupInformation. InformDifferentialBackupFailed relies on it being set.
    /// </summary>
    private
        IDatabaseBackupInformationWriter<DatabaseBackupProcessInformation>
        _databaseBackupInformationWriter;

    private readonly ITempDirService _tempDirService;

    public IBackupProcessInformationState BackupInformation { get; set; }

    public DatabaseBackupTask BackupTask { get; set; }
    /// <summary>
    /// Assigned only by SetOutputWorkflowVariables, after the backup and the task update have both
    /// succeeded.
    /// </summary>
    public BackupInformationData BackupData { get; internal set; }

    public DBBackupOptions BackupOptions { get; set; }
    /// <summary>
    /// Output path of the finished dump, copied from BackupData.PathToFile.
    /// </summary>
    public string DumpFilePath { get; set; }
    /// <summary>
    /// Must name an existing directory, otherwise BackupDatabase throws before any dump starts.
    /// </summary>
    public string ProfileTemporaryPath { get; set; }

    /// <summary>
    /// Key used to look up the cancellation token that is passed to the SMO backup call.
    /// </summary>
    public string BackupProcessKey { get; set; }
    public string ProcessId { get; set; }
    /// <summary>
    /// Identifies the transfer group whose status is set to MakingDump and against which errors and
    /// warnings are marked.
    /// </summary>
    public Guid TransferGroupId { get; set; }

    public DumpDatabaseStep(ISynchronizationProvider<DumpDatabaseStep> synchronizationProvider,
        IDatabaseBackupService backupDatabase, ISmoWrapper smoWrapper,
        ITransferGroupInformationProvider transferGroupInformationProvider,
        IWorkflowCancellation workflowCancellation,
        ILogger nlogLogger,
        IBackupInformationWriterFactory backupInformationWriterFactory,
        IBackupIntegrityValidator backupIntegrityValidator,
        IErrorOrWarningSender errorOrWarningSender, ITempDirService tempDirService)
    {
        _synchronizationProvider = synchronizationProvider;
        _backupDatabase = backupDatabase;
        _smoWrapper = smoWrapper;
        _transferGroupInformationProvider = transferGroupInformationProvider;
        _workflowCancellation = workflowCancellation;
        _logger = nlogLogger;
        _backupInformationWriterFactory = backupInformationWriterFactory;
        _backupIntegrityValidator = backupIntegrityValidator;
        _errorOrWarningSender = errorOrWarningSender;
        _tempDirService = tempDirService;
    }

    public async Task<ExecutionResult> RunAsync(IStepExecutionContext context)
    {
        // Fetched before the lock and before any warning can be written, because the differential
        // fallback path writes through this field.
        _databaseBackupInformationWriter = _backupInformationWriterFactory.GetWriter(BackupInformation);
        _databaseBackupInformationWriter.AddInformation(BackupEvent.DumpStarted);
        _logger.Debug("{message} {processId}", "Dump database started", ProcessId);

        // Acquired outside the try, so the finally releases the lock only once it has actually
        // been taken.
        await _synchronizationProvider.Acquire();
        _logger.Trace("{message} {processId}", "Dump database entered synchronization block", ProcessId);
        // Local copy, so the Skip check in the catch below reads the same options object that the
        // failed attempt used.
        var backupOptions = BackupOptions;
        try
        {
            try
            {
                await BackupDatabase(backupOptions);
            }
            catch (DifferentialBackupFailedException ex)
            {
                // With Skip, the rethrow leaves this inner catch and reaches the outer
                // DifferentialBackupFailedException handler, which wraps it with the
                // DifferentialBackupFailed reason. Otherwise the step falls back to a full backup.
                if (backupOptions.DifferentialBackupNotPossibleAction == DBBackupOptions.DBBackupDifferentialBackupNotPossibleAction.Skip)
                {
                    _logger.Info("{message} {DifferentialBackupNotPossibleAction} {processId}",
                        "Differential backup failed. Skipping database backup",
                        backupOptions.DifferentialBackupNotPossibleAction, ProcessId);
                    throw;
                }

                // Any exception from the fallback also propagates to the outer catches below, so
                // there is at most one retry.
                await HandleDifferentialBackupFailure(ex);
            }

            return ExecutionResult.Next();
        }
        catch (DatabaseBackupException)
        {
            // Already the wrapped type, so it is rethrown unchanged to avoid double wrapping, with
            // the error marked as UnknownProblem.
            SendError(StateEvent.IssueReason.UnknownProblem);
            throw;
        }
        catch (UploadCancelledByUserException ex)
        {
            throw GenerateBackupException(ex, StateEvent.IssueReason.UserCanceled,
                BackupEvent.UploadCancelledByTheUser);
        }
        catch (DatabaseNotFoundException ex)
        {
            throw GenerateBackupException(ex, StateEvent.IssueReason.DatabaseNotFound,
                BackupEvent.DatabaseNotFound);
        }
        catch (OutOfTempSpaceException ex)
        {
            throw GenerateBackupException(ex, StateEvent.IssueReason.DiscOutOfSpace,
                BackupEvent.OutOfTempSpace);
        }
        catch (TransferGroupNotFoundException ex)
        {
            throw GenerateBackupException(ex, StateEvent.IssueReason.UnknownProblem,
                BackupEvent.TransferGroupNotFound);
        }
        catch (DifferentialBackupFailedException ex)
        {
            throw GenerateBackupException(ex, StateEvent.IssueReason.DifferentialBackupFailed,
                BackupEvent.DifferentialBackupFailedException);
        }
        catch (Exception ex)
        {
            // All remaining failures, including a missing temp directory, an unknown backup type
            // and integrity check errors, get their reason from BackupExceptionHandler and the
            // ErrorMakingDump event.
            throw GenerateBackupException(ex,
                BackupExceptionHandler.DecideIssueReasonForException(ex),
                BackupEvent.ErrorMakingDump);
        }
        finally
        {
            // Runs on success and on every thrown exception, so later steps waiting on the
            // provider are not blocked.
            await _synchronizationProvider.Release();
            _logger.Trace("{message} {processId}", "dump database step left synchronization block", ProcessId);
        }
    }

    /// <summary>
    /// Order matters: report the failure, remove the leftover dump file, and only then start the
    /// full backup.
    /// </summary>
    private async Task HandleDifferentialBackupFailure(DifferentialBackupFailedException ex)
    {
        InformDifferentialBackupFailed(ex);
        CleanUpLastBackupTryFiles();
        await PerformFullBackup();
    }

    private void InformDifferentialBackupFailed(DifferentialBackupFailedException ex)
    {
        _logger.Warn(ex, "{message} {processId}",
            "Differential backup failed. Retrying with full backup",
            ProcessId);
        SendAnalysisWarning(StateEvent.IssueReason.DifferentialBackupFailed);
        _databaseBackupInformationWriter.AddWarning(BackupEvent.DifferentialBackupFailedException);
    }

    private void CleanUpLastBackupTryFiles()
    {
        try
        {
            // Deletion errors are logged at Info level and swallowed, so a cleanup problem never
            // prevents the full-backup retry.
            File.Delete(BackupData?.PathToFile);
        }
        catch (Exception exception)
        {
            _logger.Info(exception, "{message} {filePath} {processId}",
                "Error deleting file", BackupData?.PathToFile, ProcessId);
        }
    }

    private async Task PerformFullBackup()
    {
        // The counter is persisted through UpdateTaskData before the retry dump starts.
        BackupTask.IncrementalBackupsAmountSinceLastFull = 1;
        await _backupDatabase.UpdateTaskData(BackupTask);

        // Type Full makes DetermineBackupType return Full and CheckIntegrityOfBackups do nothing.
        // The ChangeIncrementalBackupCounterSinceLastFull flag is false because the type is not
        // Alternate.
        DBBackupOptions optionsDoFullBackup = new DBBackupOptions
        {
            Type = DBBackupOptions.DBBackupType.Full,
            DifferentialBackupsCount = 0,
            DifferentialBackupNotPossibleAction = DBBackupOptions.DBBackupDifferentialBackupNotPossibleAction.Skip
        };
        await BackupDatabase(optionsDoFullBackup);
    }

    /// <summary>
    /// Marks the error first, then returns instead of throwing, so callers write throw and the
    /// original exception stays as the inner exception.
    /// </summary>
    private DatabaseBackupException GenerateBackupException(Exception ex, StateEvent.IssueReason issueReason, BackupEvent backupEvent)
    {
        SendError(issueReason);
        return new DatabaseBackupException(backupEvent, ex);
    }

    /// <summary>
    /// The task is updated and the outputs are set only if TryDoBackup returns; any exception
    /// leaves BackupTask unsaved for this attempt.
    /// </summary>
    private async Task BackupDatabase(DBBackupOptions backupOptions)
    {
        ValidateTemporaryPathExistance();

        var filter = CreateBackupFileNameFilter();
        BackupInformationData backupData = await TryDoBackup(filter, backupOptions);
        await UpdateDataAfterBackup(backupData);
    }

    private void ValidateTemporaryPathExistance()
    {
        // The resulting exception reaches RunAsync's general catch and is reported with the
        // ErrorMakingDump event.
        if (!Directory.Exists(ProfileTemporaryPath))
        {
            throw new TemporaryDirectoryNotExistsException("Temporary directory not exists - " + ProfileTemporaryPath);
        }
    }

    private BackupFileNameFilter CreateBackupFileNameFilter()
    {
        // The same filter names the dump and later renames the finished file, so both use the
        // task's server and database name.
        return new BackupFileNameFilter(BackupTask.Server, BackupTask.DatabaseName);
    }

    private async Task UpdateDataAfterBackup(BackupInformationData backupData)
    {
        await UpdateTaskAfterBackup(backupData);
        SetOutputWorkflowVariables(backupData);
    }

    private async Task UpdateTaskAfterBackup(BackupInformationData backupData)
    {
        // These stored values are what the next run's integrity checks read from BackupTask.
        BackupTask.LastBackupStartTime = backupData.BackupStartDate;
        BackupTask.LastCheckpointLSN = backupData.LastCheckpointLsn;
        BackupTask.LastLsnForTransactionLogBackup = backupData.LastLsnForTransactionLogBackup;
        BackupTask.CheckpointLsnForDifferentialBackup = backupData.CheckpointLsnForDifferentialBackup;
        // Cleared only after a successful Full backup, so a forced full stays pending until one
        // actually completes.
        if (backupData.Type == DBBackupType.Full)
            BackupTask.ForceFullBackup = false;
        await _backupDatabase.UpdateTaskData(BackupTask);
    }

    private void SetOutputWorkflowVariables(BackupInformationData backupData)
    {
        // Set after the task is persisted, so the outputs never describe a backup whose task data
        // was not saved.
        DumpFilePath = backupData.PathToFile;
        BackupData = backupData;
    }

    private async Task<BackupInformationData> TryDoBackup(BackupFileNameFilter filter, IDBBackupOptions options)
    {
        var backupExecutionOptions = ChooseBackupExecutionOption(BackupTask, options);

        // Pre-checks run before the dump so an impossible differential or log backup fails without
        // creating a file.
        CheckPreBackupIntegrity(backupExecutionOptions);

        var data = await PerformBackup(filter, backupExecutionOptions);
        LogDumpFinished(data);

        // Runs against BackupTask values that UpdateTaskAfterBackup has not yet overwritten. If it
        // throws, the rename below is skipped.
        CheckPostBackupIntegrity(backupExecutionOptions);
        ChangeBackupFileExtensionAndRemoveTilde(filter, data);

        return data;
    }

    private static void ChangeBackupFileExtensionAndRemoveTilde(BackupFileNameFilter filter, BackupInformationData data)
    {
        // A null result skips the rename; LogDumpFinished also copes with null.
        if (data != null)
        {
            filter.ChangeNameFromTmp(data);
        }
    }

    private IBackupExecutionOption ChooseBackupExecutionOption(IDatabaseBackupTask task, IDBBackupOptions dbBackupOptions)
    {
        _logger.Info("{message} {task.incrementalBacupsNumberSinceLastFull} {dbBackupOptions.DifferentialBackupsCount} {processId}",
            "Deciding whether to do full or diff backup", task.IncrementalBackupsAmountSinceLastFull,
            dbBackupOptions.DifferentialBackupsCount, ProcessId);

        // The second argument, logged as ChangeIncrementalBackupCounterSinceLastFull, is true only
        // when the configured type is Alternate, even if that resolves to Full.
        var backupExecutionOptions = new BackupExecutionOption(GetFinalBackupType(task, dbBackupOptions),
            dbBackupOptions.Type == DBBackupOptions.DBBackupType.Alternate);

        _logger.Info("{message} {backupType} {incrementCounter} {processId}", 
            "Choosen backup type", backupExecutionOptions.BackupType,
            backupExecutionOptions.ChangeIncrementalBackupCounterSinceLastFull, ProcessId);

        return backupExecutionOptions;
    }

    private void CheckPreBackupIntegrity(IBackupExecutionOption backupExecutionOptions)
    {
        ValidateSystemDatabaseForDifferentialBackup(backupExecutionOptions.BackupType);
        CheckIntegrityOfBackups(backupExecutionOptions.BackupType, true);
    }

    private DBBackupType GetFinalBackupType(IDatabaseBackupTask task, IDBBackupOptions dbBackupOptions)
    {
        DBBackupType backupType = DetermineBackupType(task, dbBackupOptions);
        // The force flag is applied after the configured choice, so it overrides Differential and
        // TransactionLog alike.
        backupType = ForceFullBackupIfNeeded(task, backupType);

        return backupType;
    }

    private DBBackupType DetermineBackupType(IDatabaseBackupTask task, IDBBackupOptions dbBackupOptions)
    {
        switch (dbBackupOptions.Type)
        {
            case DBBackupOptions.DBBackupType.Alternate:
                // Example with DifferentialBackupsCount 3: a counter of 0 gives Full, 1 to 3 give
                // Differential, and 4 gives Full.
                return CheckShouldPerformDifferentialBackup(task, dbBackupOptions) ? DBBackupType.Differential : DBBackupType.Full;
            case DBBackupOptions.DBBackupType.Differential:
                return DBBackupType.Differential;
            case DBBackupOptions.DBBackupType.TransactionLog:
                return DBBackupType.TransactionLog;
            case DBBackupOptions.DBBackupType.Full:
                return DBBackupType.Full;
            default:
                // An unknown configured type ends up in RunAsync's general catch.
                throw new ArgumentException("Type");
        }
    }

    private bool CheckShouldPerformDifferentialBackup(IDatabaseBackupTask task, IDBBackupOptions dbBackupOptions)
    {
        return task.IncrementalBackupsAmountSinceLastFull <= dbBackupOptions.DifferentialBackupsCount 
               && task.IncrementalBackupsAmountSinceLastFull != 0;
    }

    private DBBackupType ForceFullBackupIfNeeded(IDatabaseBackupTask task, DBBackupType dbBackupType)
    {
        // Nothing is sent when the choice is already Full, so the warning appears only when the
        // chosen type actually changes.
        if (task.ForceFullBackup && dbBackupType != DBBackupType.Full)
        {
            SendTransferInfoAboutForcingFulLBackup(dbBackupType);
            dbBackupType = DBBackupType.Full;
        }

        return dbBackupType;
    }

    private void SendTransferInfoAboutForcingFulLBackup(DBBackupType backupType)
    {
        _logger.Info("{message} {processId}", "Forcing full backup", ProcessId);
        SendAnalysisWarning(GetForcingFullBackupIssueReason(backupType));

        var databaseBackupInformationWriter =
            _backupInformationWriterFactory.GetWriter(BackupInformation);
        databaseBackupInformationWriter.AddWarning(BackupEvent.ForcingFullBackup);
    }

    private static StateEvent.IssueReason GetForcingFullBackupIssueReason(DBBackupType backupType)
    {
        // A forced TransactionLog maps to ForcingFullBackup, and a forced Differential maps to
        // DifferentialBackupFailed.
        return backupType == DBBackupType.TransactionLog ? StateEvent.IssueReason.ForcingFullBackup : StateEvent.IssueReason.DifferentialBackupFailed;
    }


    /// <summary>
    /// Called with true only from CheckPreBackupIntegrity, so the full transaction log chain check
    /// runs before the dump but not after it.
    /// </summary>
    private void CheckIntegrityOfBackups(DBBackupType dbBackupType, bool verificationBeforeBackup = false)
    {
        _logger.Debug("{message} {dbBackupType} {processId}",
            "Checking LSN before backup", dbBackupType, ProcessId);
        try
        {
            switch (dbBackupType)
            {
                case DBBackupType.Differential:
                    _backupIntegrityValidator.VerifyLastCheckpointForDifferentialBackup(BackupTask.LastCheckpointLSN,
                        BackupTask.DatabaseName, BackupTask.Server);
                    break;

                case DBBackupType.TransactionLog:
                    _backupIntegrityValidator.VerifyLastCheckpointAndRecoveryModelForTransactionalLogBackup(
                        BackupTask.LastCheckpointLSN,
                        BackupTask.DatabaseName, BackupTask.Server);
                    VerifyTransactonalLogIntegrityIfNeeded(verificationBeforeBackup);
                    break;
                case DBBackupType.Full:
                    // Full backups need no LSN precondition, so nothing is checked.
                    break;
                default:
                    throw new InvalidEnumArgumentException("dbBackupType");
            }
        }
        catch (Exception e)
        {
            // Logged here with the backup type and rethrown unchanged, so RunAsync still chooses
            // the issue reason.
            _logger.Error("{message} {dbBackupType} {processId} {exception}", 
                "Integrity of backups - error", dbBackupType, ProcessId, e);
            throw;
        }
    }

    private void VerifyTransactonalLogIntegrityIfNeeded(bool verificationBeforeBackup)
    {
        if (verificationBeforeBackup)
            _backupIntegrityValidator.VerifyTransactionalLogBackupIntegrity(BackupTask.LastLsnForTransactionLogBackup, 
                BackupTask.CheckpointLsnForDifferentialBackup,
                BackupTask.LastCheckpointLSN,
                BackupTask.DatabaseName, BackupTask.Server, BackupTask.RemoteId.Value);
    }

    private CancellationToken GetCancellationTokenForCurrentProcess()
    {
        // Looked up on each call by BackupProcessKey rather than cached, so it reflects the
        // current registration for this process.
        return _workflowCancellation.GetCancellationToken(BackupProcessKey);
    }

    private async Task<BackupInformationData> PerformBackup(BackupFileNameFilter filter, IBackupExecutionOption backupExecutionOptions)
    {
        var transferInformation = _transferGroupInformationProvider.GetTransferInformation(TransferGroupId);
        // The status is set before the dump, and the same object is passed into DoBackup.
        transferInformation.Status = TransferGroupDetailedStatus.MakingDump;

        // ExecuteWithTempDirCheck supplies a temp path and an isRetry flag that are forwarded to
        // DoBackup. DateTime.Now is read on each callback invocation.
        return await _tempDirService.ExecuteWithTempDirCheck(async (tempPath, isRetry) =>
            await _smoWrapper.DoBackup(BackupTask, filter, DateTime.Now, tempPath, backupExecutionOptions,
                transferInformation, isRetry, GetCancellationTokenForCurrentProcess()),
            ProfileTemporaryPath
        );
    }

    private void LogDumpFinished(BackupInformationData data)
    {
        var dumpFileSizeText = "Could not determine file size";
        // If the path is null or the file cannot be read, Swallow absorbs the exception and the
        // default text is logged instead of a byte count.
        _logger.Swallow(() =>
        {
            var fileInfo = new FileInfo(data?.PathToFile);
            dumpFileSizeText = $@"{fileInfo.Length}";
        });
        _logger.Info("{message} {fileSizeB} {dumpFilePath} {processId}", 
            "Dump has finished", dumpFileSizeText, 
            data?.PathToFile, ProcessId
        );
    }

    private void CheckPostBackupIntegrity(IBackupExecutionOption backupExecutionOptions)
    {
        CheckIntegrityOfBackups(backupExecutionOptions.BackupType);
    }

    private void SendError(StateEvent.IssueReason reason)
    {
        // Marks the transfer group with the reason under the DatabaseBackup action type.
        _errorOrWarningSender.MarkError(TransferGroupId, reason, ActionType.TypeName.DatabaseBackup);
    }

    private void SendAnalysisWarning(StateEvent.IssueReason reason)
    {
        _errorOrWarningSender.MarkWarning(TransferGroupId, reason, ActionType.TypeName.FileBackup);
    }

    private void ValidateSystemDatabaseForDifferentialBackup(DBBackupType backupType)
    {
        // A system database with a differential backup type throws
        // DifferentialBackupFailedException. RunAsync then treats it like any other differential
        // failure: it retries as full unless Skip is set.
        if (!DatabaseConstants.SqlServerSystemDatabases.Contains(BackupTask.DatabaseName) ||
            backupType != DBBackupType.Differential)
            return;

        _logger.Warn("{message} {databaseName} {processId}",
            "Differential backup not supported for system database",
            BackupTask.DatabaseName, ProcessId);
        throw new DifferentialBackupFailedException(
            $"Differential backup is not supported for system database '{BackupTask.DatabaseName}'");
    }
}
