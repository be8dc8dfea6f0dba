/*
 * Carries one error or warning outcome with its reason for an item's action of a given type,
 * applied through the base Process and ModifyAction.
 */
using ApiControllers;
using CoreStructure.MultiTaskTransferInformation.Model;
using System;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
    public class ErrorOrWarningInfo : DatabaseBackupTransferInfoBase
    {
        public ErrorOrWarningInfo(Guid itemId, Status.StatusOutcome itemOutcome, StateEvent.IssueReason reason, BackupAction.ActionType.TypeName actionType)
        {
            Id = itemId;
              
            ItemErrorsAndWarning = new ApiControllers.StatusOutcome(itemOutcome, reason);
            ActionType = actionType;
        }
    }
}
