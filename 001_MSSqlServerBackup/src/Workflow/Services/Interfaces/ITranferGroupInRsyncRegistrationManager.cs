/*
 * Declares a transfer group's rsync lifecycle. Registration uses the backup id and status under a
 * task occurrence, and unregistration uses an outcome provider, the backup task and a temp path.
 * Preflight failures are reported as backup ids keyed by synthetic transfer group ids.
 */
using CoreStructure.TransferTasksManagement;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MSSqlServerBackup.BackupConfiguration;
using SynchDb;

namespace MSSqlServerBackup.Workflow.Services.Interfaces;

public interface ITranferGroupInRsyncRegistrationManager
{
    Task RegisterInRsync(Guid transferGroupId, long backupId, TransferGroupDetailedStatus detailedStatus, Guid multiDbBackupTaskOccurrenceApiId);
    Task UnregisterFromRsync(
        Guid transferGroupId,
        TransferGroupDetailedStatus detailedStatus,
        ITransferGroupOutcomeProvider outcomeProvider,
        DatabaseBackupTask backupTask,
        string profileTempPath,
        MultiDbTaskOccurrenceIdentity multiDbTaskRemoteId
    );
    void ReportPreflightFailuresInRsync(
        IReadOnlyDictionary<Guid, long> backupIdsBySyntheticTransferGroupId,
        Guid multiDbBackupTaskOccurrenceApiId);
}
