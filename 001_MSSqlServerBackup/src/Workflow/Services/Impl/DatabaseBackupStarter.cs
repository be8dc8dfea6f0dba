/*
 * Hosts the workflow engine that runs database backups and starts one backup workflow per backup
 * remote id. On first use, EnsureConfigured builds the host from the workflow database, hooks up
 * the error manager and registers the backup workflow. Before starting the host, it reconciles
 * workflows left from an earlier run. Those still runnable or suspended have their temp files
 * deleted and their multi-database occurrence marked as failed, and are then terminated. Complete
 * and terminated ones are purged. BackupDatabase and MarkAsFinished keep a set of remote ids under
 * a semaphore, so an id cannot be started again until it is marked finished.
 */
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBacup;
using CoreStructure.TaskScheduler;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using DatabaseBackupState = MSSqlServerBackup.Workflow.State.DatabaseBackupState;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WorkflowCore.Interface;
using WorkflowCore.Models;
using Unity;
using SynchDb;

namespace MSSqlServerBackup.Workflow.Services.Impl;

public class DatabaseBackupStarter : IDatabaseBackupStarter, IDisposable
{
    private readonly ILogger _logger;
    private readonly WorkflowHostInicialiser _worklWorkflowHostInicialiser;
    private readonly Communication.BackupTasks.IBackupTasksClient _backupTasksClient;
    private readonly IWorkflowConfiguration _configuration;
    private readonly IUnityContainer _container;
    /// <summary>
    /// Null until EnsureConfigured has run; Dispose stops it.
    /// </summary>
    private WorkflowCore.Interface.IWorkflowHost WorkflowHost;
    /// <summary>
    /// Set true before the stored workflows are read, so a later failure in this setup still counts
    /// as configured and the setup is not retried.
    /// </summary>
    private bool _configured = false;
    private readonly Lazy<IWorkflowErrorManager> _workflowErrorManager;
    /// <summary>
    /// Serialises configuration; StartStopSemaphore separately guards StartedBackupRemoteIds.
    /// </summary>
    private readonly SemaphoreSlim _configurationSemaphore = new SemaphoreSlim(1);
    private readonly SemaphoreSlim StartStopSemaphore = new SemaphoreSlim(1);
    private IServiceProvider _serviceProvider;
    /// <summary>
    /// Holds remote ids whose workflow was started and not yet released through MarkAsFinished; it
    /// is read and changed only while StartStopSemaphore is held.
    /// </summary>
    private readonly HashSet<long> StartedBackupRemoteIds = new HashSet<long>();
    /// <summary>
    /// Assigned at the end of setup; RunWorkflowUsingSync resolves its own runner from the service
    /// provider instead.
    /// </summary>
    private ISyncWorkflowRunner _runner;
    private IWorkflowPurger _workflowPurger;

    public DatabaseBackupStarter(IWorkflowConfiguration workflowConfiguration,
        IUnityContainer container, Lazy<IWorkflowErrorManager> workflowErrorManager, ILogger logger,
        WorkflowHostInicialiser worklWorkflowHostInicialiser,
        Communication.BackupTasks.IBackupTasksClient backupTasksClient)
    {
        _configuration = workflowConfiguration;
        _container = container;
        _workflowErrorManager = workflowErrorManager;
        _logger = logger;
        _worklWorkflowHostInicialiser = worklWorkflowHostInicialiser;
        _backupTasksClient = backupTasksClient;
    }

    public Task StartService()
    {
        return EnsureConfigured();
    }

    /// <summary>
    /// Safe to call many times; only the first call that gets past the semaphore configures
    /// anything. Exceptions are logged and swallowed, so a setup that fails before the flag is
    /// set leaves the starter unconfigured.
    /// </summary>
    public async Task EnsureConfigured()
    {
        await _configurationSemaphore.WaitAsync();
        // Cleared when reading the stored workflows throws a SqliteException, in which case the
        // host is started first and the reconcile pass is skipped.
        bool performCleanup = true;

        try
        {
            if (!_configured)
            {
                _serviceProvider = _worklWorkflowHostInicialiser.ConfigureServices(
                    MultiDbBackupOptions.WORKFLOW_SERVER_MAX_WORKFLOWS, _configuration.WorkflowDatabasePath,
                    _container);
                WorkflowHost = _serviceProvider.GetService(typeof(IWorkflowHost)) as WorkflowCore.Interface.IWorkflowHost;
                _workflowPurger = _serviceProvider.GetService(typeof(IWorkflowPurger)) as IWorkflowPurger;

                // The lazy error manager is resolved here, and from then on it receives every step
                // error the host raises.
                WorkflowHost.OnStepError += _workflowErrorManager.Value.ManageError;
                WorkflowHost.Registry.RegisterWorkflow<DatabaseBackupState>(new BackupDatabaseWorkflow());

                _logger.Info("{message}", "Workflow host started");

                _configured = true;

                IEnumerable<WorkflowInstance> allWorkflowInstances = null;

                bool hostStarted = false;
                try
                {
                    // Reads every stored instance (skip 0, take int.MaxValue) before the host is
                    // started.
                    allWorkflowInstances = await WorkflowHost.PersistenceStore.GetWorkflowInstances(null, null, null,
                        null, 0, int.MaxValue);
                }
                catch (Microsoft.Data.Sqlite.SqliteException ex)
                {
                    // The log says the workflow database is being created. The host is started,
                    // and hostStarted is set so it is not started a second time, then the list is
                    // read again; a second failure escapes to the outer catch.
                    _logger.Info("{message} {workflowDatbasePath}", "Creating Workflow database",
                        _configuration.WorkflowDatabasePath);

                    WorkflowHost.Start();
                    hostStarted = true;
                    performCleanup = false;
                    allWorkflowInstances = await WorkflowHost.PersistenceStore.GetWorkflowInstances(null, null, null,
                        null, 0, int.MaxValue);
                }

                if (performCleanup)
                {
                    try
                    {
                        var multiDbBackupOccurrencesInerror = new Dictionary<MultiDbTaskOccurrenceIdentity, List<string>>();
                        
                        foreach (var workflowInstance in allWorkflowInstances)
                        {
                            // Only Runnable and Suspended instances are handled here; Complete and
                            // Terminated ones are left for the purge below, and any other status
                            // is ignored.
                            switch (workflowInstance.Status)
                            {
                                case WorkflowStatus.Runnable:
                                case WorkflowStatus.Suspended:
                                    var data = workflowInstance.Data as DatabaseBackupState;
                                    var occurrenceId = data.MultiDbBackupOccurrenceLocalId;

                                    _logger.Info("{message} {multiDbTaskApiId} {backupRemoteId}",
                                        "Marking backup task as terminated", occurrenceId.BackupTaskGuid,
                                        data.BackupTaskRemoteId);

                                    // Only the dump and compressed files are removed here; a
                                    // failed deletion is logged and the next file is still tried.
                                    var filesToCleanup = new string[]
                                        { data?.DumpFileInformation?.PathToFile, data?.CompressedFilePath };

                                    foreach (var fileToRemove in filesToCleanup)
                                    {
                                        try
                                        {
                                            _logger.Info("{message} {filePath}", "Removing file", fileToRemove);
                                            if (!string.IsNullOrWhiteSpace(fileToRemove))
                                            {
                                                if (System.IO.File.Exists(fileToRemove))
                                                {
                                                    System.IO.File.Delete(fileToRemove);
                                                }
                                                else
                                                {
                                                    _logger.Info("{message}  {filePath}", "File does not exist",
                                                        fileToRemove);
                                                }
                                            }
                                        }
                                        catch (Exception deleteFileException)
                                        {
                                            _logger.Warn(deleteFileException, "{message} {filePath}",
                                                "Error deleting file", fileToRemove);
                                        }
                                    }

                                    // Groups interrupted workflow ids by occurrence, so each
                                    // occurrence is reported once. Example: three workflows of
                                    // occurrence A and one of B give two reports and four
                                    // terminations.
                                    if (!multiDbBackupOccurrencesInerror.ContainsKey(occurrenceId))
                                    {
                                        multiDbBackupOccurrencesInerror.Add(occurrenceId, new List<string>());
                                    }

                                    multiDbBackupOccurrencesInerror[occurrenceId].Add(workflowInstance.Id);
                                    
                                    break;
                            }
                        }

                        foreach (var info in multiDbBackupOccurrencesInerror)
                        {
                            _logger.Info("{message}", "Marking db backup tasks as error process started");

                            // Occurrences whose API id is Guid.Empty are not reported to the
                            // server, but their workflows are still terminated below.
                            if (info.Key.MultiDbBackupTaskOccurrenceApiId != Guid.Empty)
                            {
                                try
                                {
                                    // A failed report is logged and does not stop the termination
                                    // of that occurrence's workflows.
                                    await _backupTasksClient.CompleteDatabaseBackup(info.Key,
                                        ApiControllers.Status.CompletedStatus(ApiControllers.Status.StatusOutcome
                                            .Error));
                                }
                                catch (Exception updateOccurrenceException)
                                {
                                    _logger.Warn(updateOccurrenceException, "{message} {multiBackupOccurrenceId}",
                                        "Error maring backup as error", info.Key);
                                }
                            }

                            foreach (var worflowInstanceId in info.Value)
                            {
                                await WorkflowHost.TerminateWorkflow(worflowInstanceId);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.Warn(ex, "{message}", "Error cleaning workflows");
                    }
                    finally
                    {
                        _logger.Info("{message}", "Removing completed and terminated workflows");
                        // A failed purge is only logged, so the host below still starts.
                        try
                        {
                            // Purges Complete and then Terminated instances, with DateTime.Now as
                            // the cutoff; it sits in finally, so it also runs when the reconcile
                            // loop failed.
                            await _workflowPurger.PurgeWorkflows(WorkflowStatus.Complete, DateTime.Now);
                            await _workflowPurger.PurgeWorkflows(WorkflowStatus.Terminated, DateTime.Now);
                        }
                        catch (Exception purgeException)
                        {
                            _logger.Warn(purgeException, "{message}", "Error removing completed and terminated workflows");
                        }
                    }
                }

                // Starts the host only after reconciliation, unless the SqliteException path has
                // already started it.
                if (!hostStarted)
                {
                    WorkflowHost.Start();
                }

                _runner = (ISyncWorkflowRunner)_serviceProvider.GetService(typeof(ISyncWorkflowRunner));
            }
        }
        catch (Exception ex)
        {
            // Any setup failure is logged and swallowed, so callers of EnsureConfigured get no
            // exception from it.
            _logger.Error(ex);
        }
        finally
        {
            _configurationSemaphore.Release();
        }
    }

    public async Task BackupDatabase(
        MultiDbTaskAdditionalBackupData additionalBackupData, 
        long backupRemoteId, 
        long remoteParentFolderId,
        MultiDbTaskOccurrenceIdentity multiDbTaskOccurrenceLocalId, 
        DBBackupOptions backupOptions,
        string backupProcessKey)
    {
        // Configuration runs first, outside the start/stop lock, so a starter used before
        // StartService configures itself here.
        await EnsureConfigured();
        await StartStopSemaphore.WaitAsync();

        try
        {
            // The duplicate check and the later Add happen under the same lock, so two concurrent
            // calls for one id cannot both start a workflow; the second throws.
            if (IsBackupBeingProcessed(backupRemoteId))
            {
                throw new Exception(string.Format("Database backup with backupRemoteId {0} is currently being performed",
                    backupRemoteId));
            }

            var state = CreateDatabaseBackupState(additionalBackupData, backupRemoteId, remoteParentFolderId,
                multiDbTaskOccurrenceLocalId, backupOptions, backupProcessKey);

            // RUN_USING_SYNC_RUNNER chooses between a background synchronous runner and the host's
            // StartWorkflow.
            if (MultiDbBackupOptions.RUN_USING_SYNC_RUNNER)
            {
                RunWorkflowUsingSync(state);
            }
            else
            {
                await WorkflowHost.StartWorkflow("DatabaseBackupWorkflow", state);
            }

            // Recorded only after the start call returns, so the id stays free if starting throws.
            // With the sync runner the id is recorded once the background task is queued, and it
            // stays until MarkAsFinished.
            StartedBackupRemoteIds.Add(backupRemoteId);
        }
        finally
        {
            StartStopSemaphore.Release();
        }
    }

    /// <summary>
    /// Reads the set without locking; callers must already hold StartStopSemaphore, as
    /// BackupDatabase does.
    /// </summary>
    private bool IsBackupBeingProcessed(long backupRemoteId)
    {
        return StartedBackupRemoteIds.Contains(backupRemoteId);
    }

    /// <summary>
    /// Builds the state with the configured temp directory; BackupOptions is set through the object
    /// initializer, not the constructor.
    /// </summary>
    private DatabaseBackupState CreateDatabaseBackupState(MultiDbTaskAdditionalBackupData additionalBackupData, 
        long backupRemoteId,
        long remoteParentFolderId,
        MultiDbTaskOccurrenceIdentity multiDbTaskOccurrenceLocalId, 
        DBBackupOptions backupOptions,
        string backupProcessKey)
    {
        return new DatabaseBackupState(
            additionalBackupData,
            backupProcessKey,
            backupRemoteId, 
            remoteParentFolderId,
            multiDbTaskOccurrenceLocalId,
            _configuration.TempDirectory)
        {
            BackupOptions = backupOptions
        };
    }

    /// <summary>
    /// Locked variant of IsBackupBeingProcessed for outside callers; it waits while a start is in
    /// progress.
    /// </summary>
    public async Task<bool> IsDatabaseBackupPerformed(long backupRemoteId)
    {
        await StartStopSemaphore.WaitAsync();

        try
        {
            return StartedBackupRemoteIds.Contains(backupRemoteId);
        }
        finally
        {
            StartStopSemaphore.Release();
        }
    }

    private void RunWorkflowUsingSync(DatabaseBackupState state)
    {
        // Resolved on each call from the service provider, so configuration must already have run.
        var workflowRunner = (ISyncWorkflowRunner)_serviceProvider.GetService(typeof(ISyncWorkflowRunner));

        // The task is not awaited, so BackupDatabase returns before the workflow runs and the
        // caller never sees its exceptions. CancellationToken.None means it cannot be cancelled
        // from here.
        Task.Run(() => workflowRunner.RunWorkflowSync<DatabaseBackupState>(
            "DatabaseBackupWorkflow", 1, state, Guid.NewGuid().ToString(),
            CancellationToken.None, false));
    }

    /// <summary>
    /// Stops the host at most once, whether called from Dispose or from the finalizer; if the host
    /// was never configured, the resulting exception is caught and only logged.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            if (disposing)
            {
            }

            try
            {
                WorkflowHost.Stop();
            }
            catch (Exception)
            {
                _logger.Warn("{message}", "DatabaseBackupErrorHandler while disposing");
            }

            disposedValue = true;
        }
    }

    ~DatabaseBackupStarter()
    {
        Dispose(false);
    }

    private bool disposedValue;

    public void Dispose()
    {
        Dispose(true);
        // Dispose has already stopped the host, so the finalizer is no longer needed.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Frees the id for a later BackupDatabase call, and unknown ids are ignored. It uses a
    /// blocking Wait, unlike the async methods.
    /// </summary>
    public void MarkAsFinished(long backupRemoteID)
    {
        StartStopSemaphore.Wait();

        try
        {
            if (StartedBackupRemoteIds.Contains(backupRemoteID))
            {
                StartedBackupRemoteIds.Remove(backupRemoteID);
            }
        }
        finally
        {
            StartStopSemaphore.Release();
        }
    }
}
