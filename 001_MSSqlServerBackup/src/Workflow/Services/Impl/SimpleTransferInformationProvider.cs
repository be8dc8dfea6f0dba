/*
 * Looks up transfer groups in the upload statistics and creates a database transfer group when
 * none exists for the id. GetTransferInformation wraps the looked-up group in a
 * SimpleTransferInformation, so status changes and messages go to the live group. Only
 * GetOrCreateTransferGroup calls EnsureStarted on the statistics before it uses them. Creation
 * needs a source connection rooted at the task's temporary path under the profile temp path.
 */
using System;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;
using MSSqlServerBackup.BackupConfiguration;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using SynchDb;
using TransferGroupsComponents;

namespace MSSqlServerBackup.Workflow.Services.Impl;

public class SimpleTransferInformationProvider : ITransferGroupInformationProvider
{
    private readonly IUploadTasksStatistics _statistics;
    private readonly Helpers.ILoggedUserContext _userContext;

    public SimpleTransferInformationProvider(IUploadTasksStatistics statistics, Helpers.ILoggedUserContext userContext)
    {
        _statistics = statistics;
        _userContext = userContext;
    }

    public ITransferGroup GetTransferGroup(Guid transferGroupId)
    {
        return _statistics.GetTransferGroup(transferGroupId);
    }

    /// <summary>
    /// Never returns null itself. A lookup failure surfaces from the statistics call.
    /// </summary>
    public ITransferInformation GetTransferInformation(Guid transferGroupId)
    {
        ITransferGroup transferGroup = _statistics.GetTransferGroup(transferGroupId);

        return new SimpleTransferInformation(transferGroup);
    }

    public ITransferGroup GetOrCreateTransferGroup(
        Guid transferGroupId,
        DatabaseBackupTask backupTask,
        ISourceAccessManager accessManager,
        string profileTempPath,
        MultiDbTaskOccurrenceIdentity multiDbTaskRemoteId)
    {
        // Runs before both the lookup and the creation path, so the statistics are started before
        // they are queried.
        _statistics.EnsureStarted();

        try
        {
            // A group that already exists is returned as is. Only TransferGroupNotFoundException
            // leads to creation, and any other exception escapes.
            return _statistics.GetTransferGroup(transferGroupId);
        }
        catch (TransferGroupNotFoundException)
        {
            // The connection root is profileTempPath combined with backupTask.TemporaryLocalPath.
            // For example, temp path "T" and task path "db1" give a root of "T" joined with "db1".
            ISourceConnection sourceConnection = accessManager.CreateConnection(
                IBardLocalPath.Wrap(profileTempPath, _userContext.GetLogger()).Combine(backupTask.TemporaryLocalPath),
                customCredentials: null,
                pathExistenceCheckCache: null
            );

            // Requires backupTask.RemoteId to have a value, because its Value is read. No
            // state-change callback or information writer is attached.
            ITransferGroup result = _statistics.CreateDbTransferGroup(
                transferGroupId,
                backupTask.RemoteId!.Value,
                sourceConnection,
                multiTaskStateChanged: null,
                informationWriter: null,
                multiDbTaskRemoteId
            );

            // The status is set to None and then back to its previous value. The group ends with
            // its original status, and its setter runs twice.
            TransferGroupDetailedStatus transferGroupOldState = result.DetailedStatus;
            result.DetailedStatus = TransferGroupDetailedStatus.None;
            result.DetailedStatus = transferGroupOldState;

            return result;
        }
    }
}
