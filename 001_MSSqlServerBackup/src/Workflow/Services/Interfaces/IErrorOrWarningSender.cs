/*
 * Records an error or a warning against a transfer group id, with an issue reason and a backup
 * action type. The two members have identical signatures.
 */
using System;
using static CoreStructure.MultiBackupTask.State.Model.BackupAction.ActionType;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;

namespace MSSqlServerBackup.Workflow.Services.Interfaces;

public interface IErrorOrWarningSender
{
    void MarkError(Guid transferGroupId, IssueReason reason, TypeName backupActionType);
    void MarkWarning(Guid transferGroupId, IssueReason reason, TypeName backupActionType);
}
