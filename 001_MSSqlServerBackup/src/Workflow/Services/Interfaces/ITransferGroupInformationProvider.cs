/*
 * Looks up transfer information and transfer groups by id. The get-or-create variant also takes
 * the backup task, source access manager, profile temp path and multi-database task occurrence
 * identity.
 */
using CoreStructure.FunctionalSubsystems;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using CoreStructure.TransferTasksManagement;
using SynchDb;
using System;
using MSSqlServerBackup.BackupConfiguration;

namespace MSSqlServerBackup.Workflow.Services.Interfaces;

public interface ITransferGroupInformationProvider
{
    ITransferInformation GetTransferInformation(Guid transferGroupId);
    ITransferGroup GetTransferGroup(Guid transferGroupId);
    ITransferGroup GetOrCreateTransferGroup(Guid transferGroupId, DatabaseBackupTask backupTask,
        ISourceAccessManager accessManager, string profileTempPath, MultiDbTaskOccurrenceIdentity multiDbTaskRemoteId);
}
