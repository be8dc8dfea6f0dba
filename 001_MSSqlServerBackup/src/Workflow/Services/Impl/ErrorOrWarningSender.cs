/*
 * Reports an error or warning for a transfer group by looking up that group's transfer information
 * and sending it an ErrorOrWarningInfo record. The two public methods differ only in the
 * StatusOutcome they put in the record. Both also pass on the group id, issue reason and backup
 * action type. Every call asks the injected provider again, so nothing is cached here.
 */
using System;
using static ApiControllers.Status;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using static CoreStructure.MultiBackupTask.State.Model.BackupAction.ActionType;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using MSSqlServerBackup.Workflow.Services.Interfaces;

namespace MSSqlServerBackup.Workflow.Services.Impl;

public class ErrorOrWarningSender : IErrorOrWarningSender
{
    private readonly ITransferGroupInformationProvider _transferGroupInformationProvider;

    public ErrorOrWarningSender(ITransferGroupInformationProvider transferGroupInformationProvider)
    {
        _transferGroupInformationProvider = transferGroupInformationProvider;
    }

    /// <summary>
    /// If the provider returns no information for the group, the error is dropped without notice
    /// and nothing is thrown.
    /// </summary>
    public void MarkError(Guid transferGroupId, IssueReason reason, TypeName backupActionType)
    {
        ITransferInformation? information = _transferGroupInformationProvider.GetTransferInformation(transferGroupId);

        if (information == null)
        {
            return;
        }

        information.SendTransferInfo(new ErrorOrWarningInfo(transferGroupId, StatusOutcome.Error, reason, backupActionType));
    }

    /// <summary>
    /// Uses the same lookup and null rule as MarkError, but puts StatusOutcome.Warning in the
    /// record.
    /// </summary>
    public void MarkWarning(Guid transferGroupId, IssueReason reason, TypeName backupActionType)
    {
        ITransferInformation? information = _transferGroupInformationProvider.GetTransferInformation(transferGroupId);

        if (information == null)
        {
            return;
        }

        information.SendTransferInfo(new ErrorOrWarningInfo(transferGroupId, StatusOutcome.Warning, reason, backupActionType));
    }
}
