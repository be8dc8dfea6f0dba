/*
 * Registers transfer groups with rsync, unregisters them, and reports databases that failed
 * preflight checks. Registration and each preflight probe open their own report-progress session
 * on the rsync connector, perform one remote action in it, and read one reply package back.
 * Unregistration sends nothing itself: it resolves the transfer group through the information
 * provider, attaches the outcome provider and lets the group check whether it is obsolete.
 * Preflight reporting reads the mode from an environment variable on every call and walks the
 * dictionary entry by entry, stopping at the first entry that fails. All public methods do their
 * work synchronously and return an already completed task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.TransferTasksManagement;
using MSSqlServerBackup.BackupConfiguration;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using NLog;
using RSyncLib.DataPackages;
using SynchDb;

namespace MSSqlServerBackup.Workflow.Services.Impl;

/// <summary>
/// Environment variable controlling SSN reporting of preflight failures
/// The value selects what is performed for the affected databases
/// act - the transfer act followed by the fulfillment (default)
/// fulfillment - the fulfillment alone
/// off - nothing is reported, only the number of affected databases is logged
/// Anything else - the act followed by the fulfillment, with a warning
/// </summary>
public class TransferGroupRegistrationManager : ITranferGroupInRsyncRegistrationManager
{
    /// <summary>
    /// Read afresh by every ReadProbeMode call, so a change to the variable applies to the next
    /// report without a restart.
    /// </summary>
    private const string ProbeModeVariableName = "CYMEVEL_SSN_PROBE_MODE";

    /// <summary>
    /// Injected collaborators; the connector is asked for a new session for every remote action
    /// rather than holding one open.
    /// </summary>
    private readonly IRSyncConnector _rsyncConnector;
    private readonly IActionsAbstractFactory _actionsFactory;
    private readonly ITransferGroupInformationProvider _transferGroupInformationProvider;
    private readonly ISourceAccessManager _accessManager;
    private readonly ILogger _logger;

    public TransferGroupRegistrationManager(
        IRSyncConnector rsyncConnector,
        IActionsAbstractFactory actionsFactory,
        ITransferGroupInformationProvider transferGroupInformationProvider,
        ISourceAccessManager accessManager,
        ILogger logger)
    {
        _rsyncConnector = rsyncConnector;
        _actionsFactory = actionsFactory;
        _transferGroupInformationProvider = transferGroupInformationProvider;
        _accessManager = accessManager;
        _logger = logger;
    }

    /// <summary>
    /// Because the method is not async, an exception from the session, the action or the reply is
    /// thrown directly to the caller instead of being returned in a faulted task.
    /// </summary>
    public Task RegisterInRsync(Guid transferGroupId, long backupId, TransferGroupDetailedStatus detailedStatus, Guid multiDbBackupTaskOccurrenceApiId)
    {
        // The using declaration disposes the session at the end of the method, after the reply has
        // been read.
        using var reportProgressSession = _rsyncConnector.CreateReportProgressSession();

        reportProgressSession.PerformAction(_actionsFactory.CreateDbSSNActRemoteAction(transferGroupId, backupId, detailedStatus, multiDbBackupTaskOccurrenceApiId));

        // The wrapped reply is discarded; the call exists to consume the reply from the stream,
        // and any exception from reading or wrapping it propagates.
        new OperationSuccessfulPackage(reportProgressSession.BaseStream.ReadPackage());

        return Task.CompletedTask;
    }

    public Task UnregisterFromRsync(Guid transferGroupId, TransferGroupDetailedStatus detailedStatus, ITransferGroupOutcomeProvider outcomeProvider, DatabaseBackupTask backupTask, string profileTempPath, MultiDbTaskOccurrenceIdentity multiDbTaskRemoteId)
    {
        var transferGroup = _transferGroupInformationProvider
            .GetOrCreateTransferGroup(transferGroupId, backupTask, _accessManager, profileTempPath, multiDbTaskRemoteId);

        // When the provider yields no group, nothing is done and the call still completes
        // normally.
        if (transferGroup != null)
        {
            // The outcome provider is attached before the obsoletion check so that the check runs
            // with this call's provider in place.
            transferGroup.SetTransferProcessInformationOutcomeProvider(outcomeProvider);

            transferGroup.CheckGroupObsoletion();
        }

        return Task.CompletedTask;
    }

    public void ReportPreflightFailuresInRsync(IReadOnlyDictionary<Guid, long> backupIdsBySyntheticTransferGroupId, Guid multiDbBackupTaskOccurrenceApiId)
    {
        // Null and empty input return before the environment variable is read, so nothing is
        // logged either.
        if (backupIdsBySyntheticTransferGroupId == null || backupIdsBySyntheticTransferGroupId.Count == 0)
        {
            return;
        }

        var mode = ReadProbeMode();

        // In Off mode only the number of affected databases is logged; no session is opened.
        if (mode == SsnProbeMode.Off)
        {
            _logger.Info("{message} {databaseCount}", "SSN probe for preflight failures is switched off, nothing was sent to rsync", backupIdsBySyntheticTransferGroupId.Count);
            return;
        }

        SendPreflightFailureProbes(backupIdsBySyntheticTransferGroupId, multiDbBackupTaskOccurrenceApiId, mode);
    }

    /// <summary>
    /// Unset or blank values give ActAndFulfillment; other values are trimmed and lower-cased
    /// first, so " Fulfillment " maps to FulfillmentOnly, while "yes" maps to Unrecognized.
    /// </summary>
    private static SsnProbeMode ReadProbeMode()
    {
        var configuredValue = Environment.GetEnvironmentVariable(ProbeModeVariableName);

        if (string.IsNullOrWhiteSpace(configuredValue))
        {
            return SsnProbeMode.ActAndFulfillment;
        }

        switch (configuredValue.Trim().ToLowerInvariant())
        {
            case "act":
                return SsnProbeMode.ActAndFulfillment;
            case "fulfillment":
                return SsnProbeMode.FulfillmentOnly;
            case "off":
                return SsnProbeMode.Off;
            default:
                return SsnProbeMode.Unrecognized;
        }
    }

    private void SendPreflightFailureProbes(IReadOnlyDictionary<Guid, long> backupIdsBySyntheticTransferGroupId, Guid multiDbBackupTaskOccurrenceApiId, SsnProbeMode mode)
    {
        // The variable is read again for the warning, so the logged value is the one current at
        // that moment.
        if (mode == SsnProbeMode.Unrecognized)
        {
            _logger.Warn("{message} {variableName} {configuredValue}", "Unrecognized SSN probe mode, falling back to sending the act before the fulfillment", ProbeModeVariableName, Environment.GetEnvironmentVariable(ProbeModeVariableName));
            mode = SsnProbeMode.ActAndFulfillment;
        }

        // Counts entries tried, the failed one included; with 5 entries and a failure on the
        // third, 3 are attempted and 2 are logged as skipped.
        var attemptedCount = 0;

        foreach (var transferGroup in backupIdsBySyntheticTransferGroupId)
        {
            var succeeded = SendPreflightFailureProbe(transferGroup.Key, transferGroup.Value, multiDbBackupTaskOccurrenceApiId, mode);

            attemptedCount++;

            if (!succeeded)
            {
                _logger.Warn("{message} {skippedDatabaseCount}", "Preflight failure SSN reporting failed, the remaining databases were skipped", backupIdsBySyntheticTransferGroupId.Count - attemptedCount);
                return;
            }
        }
    }

    private bool SendPreflightFailureProbe(Guid transferGroupId, long backupId, Guid multiDbBackupTaskOccurrenceApiId, SsnProbeMode mode)
    {
        _logger.Info("{message} {probeMode} {transferGroupId} {backupId} {occurrenceId}", "Sending SSN probe for preflight failure", mode, transferGroupId, backupId, multiDbBackupTaskOccurrenceApiId);

        // In ActAndFulfillment mode a failed act short-circuits, so the fulfillment is only sent
        // after rsync acknowledged the act; FulfillmentOnly goes straight to the fulfillment.
        if (mode == SsnProbeMode.ActAndFulfillment && !SendPreflightFailureAct(transferGroupId, backupId, multiDbBackupTaskOccurrenceApiId))
        {
            return false;
        }

        return SendPreflightFailureFulfillment(transferGroupId, backupId);
    }

    /// <summary>
    /// The act always carries TransferGroupDetailedStatus.Error, whatever the state of the group.
    /// </summary>
    private bool SendPreflightFailureAct(Guid transferGroupId, long backupId, Guid multiDbBackupTaskOccurrenceApiId)
    {
        try
        {
            using (var session = _rsyncConnector.CreateReportProgressSession())
            {
                session.PerformAction(_actionsFactory.CreateDbSSNActRemoteAction(transferGroupId, backupId, TransferGroupDetailedStatus.Error, multiDbBackupTaskOccurrenceApiId));

                ReadTrailingOk(session);
            }

            // Success is logged only after the session has been disposed, so a failure while
            // disposing also counts as not acknowledged.
            _logger.Info("{message} {transferGroupId} {backupId} {occurrenceId}", "SSN act for preflight failure was acknowledged by rsync", transferGroupId, backupId, multiDbBackupTaskOccurrenceApiId);

            return true;
        }
        catch (Exception e)
        {
            // Every exception is turned into false, which makes the caller skip the rest of the
            // dictionary.
            _logger.Warn(e, "{message} {transferGroupId} {backupId} {exceptionType} {exceptionMessage}", "SSN act for preflight failure was not acknowledged by rsync, the fulfillment was not sent", transferGroupId, backupId, e.GetType().Name, e.Message);
            return false;
        }
    }

    private bool SendPreflightFailureFulfillment(Guid transferGroupId, long backupId)
    {
        try
        {
            using (var session = _rsyncConnector.CreateReportProgressSession())
            {
                // Unlike the act, the fulfillment carries no occurrence id, and its third argument
                // is always null.
                session.PerformAction(_actionsFactory.CreateDbSSNFulfillmentRemoteAction(transferGroupId, backupId, null));

                ReadTrailingOk(session);
            }

            _logger.Info("{message} {transferGroupId} {backupId}", "SSN fulfillment for preflight failure was acknowledged by rsync", transferGroupId, backupId);

            return true;
        }
        catch (Exception e)
        {
            _logger.Warn(e, "{message} {transferGroupId} {backupId} {exceptionType} {exceptionMessage}", "SSN fulfillment for preflight failure was not acknowledged by rsync", transferGroupId, backupId, e.GetType().Name, e.Message);
            return false;
        }
    }

    /// <summary>
    /// Reads one reply package from the session stream and wraps it; exceptions are left for the
    /// caller's catch block.
    /// </summary>
    private static void ReadTrailingOk(IRemoteActionSession session)
    {
        new OperationSuccessfulPackage(session.BaseStream.ReadPackage());
    }
}
