/*
 * Reports that an item's backup scope was empty, as a BackupScopeValidation action with an Error
 * outcome. Through the base Process, a new action of this kind starts already completed with
 * Error, and the item's outcome becomes Error if it was still None.
 */
using ApiControllers;
using CoreStructure.MultiTaskTransferInformation.Model;
using System;
using static CoreStructure.MultiBackupTask.State.Model.BackupAction;
using static CoreStructure.MultiBackupTask.State.Model.BackupAction.ActionType;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
    public class BackupScopeValidationFailed : DatabaseBackupTransferInfoBase
    {
        public BackupScopeValidationFailed(Guid itemId)
        {
            Id = itemId;
            ActionType = TypeName.BackupScopeValidation;
            ItemErrorsAndWarning = new StatusOutcome(Status.StatusOutcome.Error, StateEvent.IssueReason.EmptyBackupScope);
        }

        protected override object GetActionParams(ExtendedBackupUpdatableProcessedInfo state)
        {
            return null;
        }
    }
}
