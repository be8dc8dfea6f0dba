/*
 * Registers one database's transfer group for upload. It creates the group through the upload
 * statistics, maps it to the task's multi-database state monitor, marks it Analyzing, registers it
 * in rsync and then checks for workflow cancellation. The whole sequence runs inside a
 * wait-and-retry policy. Each attempt first unregisters groups this database still has, using
 * isConnectionProblem and TransferGroupId carried over from the earlier attempt. When retries run
 * out or the upload is cancelled, an error with an issue reason is written to the task's state
 * monitor, and a DatabaseBackupException with ErrorRegisteringTransferGroup is thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using CoreStructure.MultiTaskTransferInformation.Interface;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;
using MSSqlServerBackup.Exceptions;
using MSSqlServerBackup.Services;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using BackupInformationWriterFactory = MSSqlServerBackup.Workflow.State.BackupInformationWriterFactory;
using NLog;
using Polly;
using RsyncCommunication;
using RsyncCommunication.Exceptions;
using SynchDb;
using WorkflowCore.Interface;
using WorkflowCore.Models;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using static CoreStructure.MultiBackupTask.State.Model.BackupAction;
using MSSqlServerBackup.BackupConfiguration;

namespace MSSqlServerBackup.Workflow.Steps
{
    /// <summary>
    /// The input properties must be set before RunAsync, and IbardBackupTask.RemoteId must have a
    /// value, because most paths read RemoteId.Value.
    /// </summary>
    public class RegisterTransferGroupStep : IStepBody
    {
        private readonly ISourceAccessManager _accessManager;
        private readonly TransferGroupsComponents.IUploadTasksStatistics _statistics;
        private readonly ITranferGroupInRsyncRegistrationManager _transferGroupRegistrationManager;
        private readonly NLog.ILogger _logger;
        private readonly IMultiDbRunnerProvider _multiDbRunnerProvider;
        private readonly IWorkflowCancellation _workflowCancellation;
        private readonly ITaskNameGenerator _taskNameGenerator;
        private readonly BackupInformationWriterFactory _backupInformationWriterFactory;
        /// <summary>
        /// Built once in the constructor, so the random first delay is drawn once per step instance
        /// and shared by all its runs.
        /// </summary>
        private readonly AsyncPolicy RegisterTransferGroupPolicy;
        public IBackupProcessInformationState BackupInformation { get; set; }
        public MultiDbTaskOccurrenceIdentity MultiDbTaskOccurrenceLocalId { get; set; }
        public DatabaseBackupTask IbardBackupTask { get; set; }
        public string ProfileTemporaryPath { get; set; }
        /// <summary>
        /// Overwritten by every attempt that gets past group creation. The next attempt's
        /// unregister and the final error state read it.
        /// </summary>
        public Guid TransferGroupId { get; set; }
        public string ProcessId { get; set; }
        /// <summary>
        /// While false, every group of this database is unregistered. LogRetryAttempt sets it true,
        /// which narrows unregistering to the previous attempt's group.
        /// </summary>
        private bool isConnectionProblem = false;

        public RegisterTransferGroupStep(ISourceAccessManager accessManager,
                                         TransferGroupsComponents.IUploadTasksStatistics statistics,
                                         ITranferGroupInRsyncRegistrationManager transferGroupRegistrationManager,
                                         NLog.ILogger logger,
                                         IMultiDbRunnerProvider multiDbRunnerProvider,
                                         IWorkflowCancellation workflowCancellation,
                                         ITaskNameGenerator taskNameGenerator,
                                         BackupInformationWriterFactory backupInformationWriterFactory)
        {
            _accessManager = accessManager;
            _statistics = statistics;
            _transferGroupRegistrationManager = transferGroupRegistrationManager;
            _logger = logger;
            _multiDbRunnerProvider = multiDbRunnerProvider;
            _backupInformationWriterFactory = backupInformationWriterFactory;
            _workflowCancellation = workflowCancellation;
            _taskNameGenerator = taskNameGenerator;
            RegisterTransferGroupPolicy = BuildRegisterTransferGroupPolicy();
        }

        public async Task<ExecutionResult> RunAsync(IStepExecutionContext context)
        {
            var informationWriter = _backupInformationWriterFactory.GetWriter(BackupInformation);
            // Reset so that each run's first attempt clears every leftover group of this database,
            // not only one from an earlier run.
            isConnectionProblem = false;
            try
            {
                _logger.Debug("{message} {processId}", "Starting registering transfer group", ProcessId);

                // Resolved outside the policy, so a failure here is not retried and reaches the
                // outer catch without writing any task state.
                var multiTaskStateMonitor = GetStateMonitorForCurrentTask();

                try
                {
                    return await RegisterTransferGroupPolicy.ExecuteAsync(async () =>
                    {
                        await PerformRegistration(informationWriter, multiTaskStateMonitor);
                        return ExecutionResult.Next();
                    });
                }
                catch (Exception ex)
                {
                    // Whatever escapes the policy gets a single event code. This covers an
                    // exhausted retry and an exception thrown from onRetry.
                    // The task state is written only here, once no attempt is left.
                    if (IsUploadCancelledException(ex))
                    {
                        HandleUploadCancellation(ex);
                    }
                    else
                    {
                        HandleFinalRetryFailure(ex);
                    }
                    throw new DatabaseBackupException(BackupEvent.ErrorRegisteringTransferGroup, ex);
                }
            }
            catch (DatabaseBackupException)
            {
                throw;
            }
            catch (Exception ex)
            {
                _logger.Error("{message} {processId}", "Error before registering transfer group or unexpected situation registering transfer group", ProcessId);
                throw new DatabaseBackupException(BackupEvent.ErrorRegisteringTransferGroup, ex);
            }
        }

        private AsyncPolicy BuildRegisterTransferGroupPolicy()
        {
            // For example, if the random draw is 5, the retries wait 5, 10, 15 and 30 seconds.
            // That gives four retries, so up to five attempts in all.
            TimeSpan[] delays = GenerateDelays();
            // Every exception type is handled. A cancellation, also one from CheckBackupCancellation
            // after the rsync registration, is rethrown by HandleRetry and ends the retries; any
            // other failure runs the whole registration sequence again.
            return Policy
                .Handle<Exception>()
                .WaitAndRetryAsync(delays, onRetry: (exception, delay, retryNumber, context) => HandleRetry(exception, delay, retryNumber));
        }

        private static TimeSpan[] GenerateDelays()
        {
            Random random = new Random();
            // Next(3, 7) excludes its upper bound, so the first delay is 3 to 6 whole seconds.
            return new List<int>() { random.Next(3, 7), 10, 15, 30 }
                .Select(Convert.ToDouble)
                .Select(TimeSpan.FromSeconds)
                .ToArray();
        }

        private void HandleRetry(Exception exception, TimeSpan delay, int retryNumber)
        {
            if (IsUploadCancelledException(exception))
            {
                // An exception thrown from onRetry leaves ExecuteAsync at once, so cancellation
                // ends the retries. It reaches the catch in RunAsync, which records it and wraps it.
                throw exception;
            }
            else
            {
                LogRetryAttempt(exception, retryNumber, delay);
            }
        }

        private bool IsUploadCancelledException(Exception ex)
        {
            // Only these two types count as cancellation. Any other exception, including
            // connection failures, is retried.
            return ex is UploadCancelledByUserException || ex is UploadCancelledByNetworkErrorsException;
        }

        private void HandleUploadCancellation(Exception ex)
        {
            _logger.Warn(ex, "{message} {processId}", "Upload was cancelled by the user, terminating retries", ProcessId);

            // Any cancellation that is not by the user is taken to be by network errors, because
            // only these two types reach here.
            IssueReason issueReason =
                ex is UploadCancelledByUserException
                    ? IssueReason.UserCanceled
                    : IssueReason.NetworkCanceled;

            UpdateTaskStateWithIssueReasonError(issueReason);
        }

        private void UpdateTaskStateWithIssueReasonError(IssueReason issueReason)
        {
            var multipleDatabaseRunnersTask = _multiDbRunnerProvider.GetMultiDbTaskRunnerByBackupRemoteId(IbardBackupTask.RemoteId.Value);

            // The state-update and StateChanged calls used below are reached through
            // MultiTaskStateMonitorBase, so the runner's monitor is cast to it.
            var multipleStateMonitor = multipleDatabaseRunnersTask.MultipleDatabaseStateMonitor as MultiTaskStateMonitorBase;

            // TransferGroupId names the group from the last attempt that got past creation, so the
            // error is tied to that group.
            ErrorOrWarningInfo errorOrWarningInfo = new(TransferGroupId, ApiControllers.Status.StatusOutcome.Error, issueReason, ActionType.TypeName.Unknown);
            
            // Update the state
            multipleStateMonitor.UpdateStateByRemoteId(new ExtendedBackupUpdatableProcessedInfo(IbardBackupTask.RemoteId.Value), IbardBackupTask.RemoteId.Value);
            // Runs after the per-database update by remote id, so the error event follows the
            // refreshed processed info.
            multipleStateMonitor.StateChanged(errorOrWarningInfo);            
        }

        private void LogRetryAttempt(Exception ex, int retryNumber, TimeSpan delay)
        {
            _logger.Warn(ex, "{message} {processId} {retryNumber} {delayFromPreviousTry}",
                "Error registering transfer group, retrying", ProcessId, retryNumber, delay);
            // From the first retry on, UnregisterTransferGroupsIfNeeded unregisters only the group
            // that the previous attempt of this run created.
            isConnectionProblem = true;
        }

        /// <summary>
        /// Runs once, from RunAsync, after the policy has given up. Earlier failures are only
        /// logged by LogRetryAttempt.
        /// </summary>
        private void HandleFinalRetryFailure(Exception ex)
        {
            var failReason = GetFinalFailureReason(ex);
            UpdateTaskStateWithIssueReasonError(failReason);
            _logger.Error(ex, "{message} {processId}", "Could not register transfer group after all retries.", ProcessId);
        }

        private IssueReason GetFinalFailureReason(Exception ex)
        {
            // For example, a ConnectionLostException on the last attempt gives
            // CommunicationWithServicesProblem. Any other exception type gives UnknownProblem.
            return IsConnectionIssue(ex) ? IssueReason.CommunicationWithServicesProblem : IssueReason.UnknownProblem;
        }

        private bool IsConnectionIssue(Exception ex)
        {
            return ex is ConnectionOpeningException || ex is ConnectionLostException;
        }

        private IMultiItemStateMonitor<Guid, long, ITransferInfo> GetStateMonitorForCurrentTask()
        {
            var multipleDatabaseRunnersTask = _multiDbRunnerProvider.GetMultiDbTaskRunnerByBackupRemoteId(IbardBackupTask.RemoteId.Value);
            return multipleDatabaseRunnersTask.MultipleDatabaseStateMonitor;
        }

        private async Task PerformRegistration(IDatabaseBackupInformationWriter<DatabaseBackupProcessInformation> infrmationWriter,
            IMultiItemStateMonitor<Guid, long, ITransferInfo> multiTaskStateMonitor)
        {
            // Runs on every attempt, before the statistics are asked for existing or new groups.
            _statistics.EnsureStarted();
            // Runs before the new group is created, so the group this attempt creates is never
            // among those unregistered.
            await UnregisterTransferGroupsIfNeeded();
            ITransferGroup transferGroup = CreateTransferGroup(infrmationWriter, multiTaskStateMonitor, GetCurrentTemporaryFolderConnection());
            // Stored before the rsync registration, so if RegisterInRsync throws, the next attempt
            // can still find this group and unregister it.
            TransferGroupId = transferGroup.TransferGroupId;
            // Links the group id to the database's remote id, so that later state changes raised
            // by the group update this database's item.
            multiTaskStateMonitor.AddMapping(transferGroup.TransferGroupId, IbardBackupTask.RemoteId.Value);
            // The database's item leaves pending as its group starts analyzing.
            transferGroup.DetailedStatus = TransferGroupDetailedStatus.Analyzing;
            // Published before the rsync registration, so the item shows Analyzing even if that
            // registration fails and is retried.
            multiTaskStateMonitor.StateChanged(new TransferInfoFromTransferGroup(transferGroup));
            // Sends the Analyzing status just set on the group, because it reads
            // transferGroup.DetailedStatus.
            await RegisterTransferGroupInRsync(transferGroup);


            _logger.Info("{message} {transferGroupId} {@ibardBackupTask} {processId}", "Registered transfer group", transferGroup.TransferGroupId, IbardBackupTask, ProcessId);

            // Checked last, so a cancellation requested while registering is noticed only after
            // the group is registered in rsync. The exception it throws goes through the policy's
            // retry handling.
            CheckBackupCancellation();
        }

        private ISourceConnection GetCurrentTemporaryFolderConnection()
        {
            // The connection points at the task's temporary folder, which is its
            // TemporaryLocalPath under the profile's temporary path.
            return _accessManager.CreateConnection(
                    IBardLocalPath.Wrap(ProfileTemporaryPath, _logger)
                        .Combine(IbardBackupTask.TemporaryLocalPath));
        }

        private async Task UnregisterTransferGroupsIfNeeded()
        {
            // ToList copies the values, so the loop walks a snapshot even if unregistering changes
            // the statistics' collection.
            foreach (TransferGroupsComponents.TransferGroup transferGroup in _statistics.GetAllTransferGroups().Values.ToList())
            {
                // Example: the first attempt unregisters groups A and B of this database. After
                // attempt one created C and failed, attempt two unregisters only C. Groups of
                // other databases are never touched.
                if (IsTransferGroupTaskRemoteIdEqualToCurrentTask(transferGroup) && (!isConnectionProblem || transferGroup.TransferGroupId == TransferGroupId))
                {
                    _logger.Info("{message} {transferGroupId} {@ibardBackupTask} {processId} {databaseId}",
                     "Found already registered transfer group for database", transferGroup.TransferGroupId, IbardBackupTask, ProcessId, IbardBackupTask.RemoteId);
                    // Unregisters with the None detailed status, passing the same task context
                    // that this step received.
                    await _transferGroupRegistrationManager.UnregisterFromRsync(
                        transferGroup.TransferGroupId,
                        TransferGroupDetailedStatus.None,
                        BackupInformation,
                        IbardBackupTask,
                        ProfileTemporaryPath,
                        MultiDbTaskOccurrenceLocalId);
                }
            }
        }

        private ITransferGroup CreateTransferGroup(IDatabaseBackupInformationWriter<DatabaseBackupProcessInformation> infrmationWriter,
            IMultiItemStateMonitor<Guid, long, ITransferInfo> multiTaskStateMonitor,
            ISourceConnection connectionToTemporaryFolder)
            => _statistics.CreateDbTransferGroup(IbardBackupTask.RemoteId.Value,
                connectionToTemporaryFolder, multiTaskStateMonitor, infrmationWriter, MultiDbTaskOccurrenceLocalId);


        private bool IsTransferGroupTaskRemoteIdEqualToCurrentTask(TransferGroupsComponents.TransferGroup transferGroup)
        {
            // Matches by database remote id only, so groups from any earlier occurrence of the
            // same database match too.
            return transferGroup.DbId == IbardBackupTask.RemoteId;
        }

        private async Task RegisterTransferGroupInRsync(ITransferGroup transferGroup)
        {
            // Uses the occurrence's API id, not the local identity passed to group creation and
            // unregistering.
            await _transferGroupRegistrationManager.RegisterInRsync(
                transferGroup.TransferGroupId,
                IbardBackupTask.RemoteId.Value,
                transferGroup.DetailedStatus,
                MultiDbTaskOccurrenceLocalId.MultiDbBackupTaskOccurrenceApiId);
        }

        private void CheckBackupCancellation()
        {
            // The process name comes from the database remote id, so cancellation is checked for
            // this database's backup process.
            string processName = _taskNameGenerator.GetDatabaseBackupProcessName(IbardBackupTask.RemoteId.GetValueOrDefault());
            _workflowCancellation.ThrowIfCancelIsRequested(processName);
        }
    }
}
