/*
 * Reports the end of a server connection check with the given outcome. It shares
 * DatabaseServerConnection with the start info, so it updates the action the start opened instead
 * of adding one.
 */
using ApiControllers;
using System;
using static CoreStructure.MultiBackupTask.State.Model.BackupAction.ActionType;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
    public class CheckingServerConnectionFinishedWithErrors : DatabaseBackupTransferInfoBase
    {
        public CheckingServerConnectionFinishedWithErrors(Guid itemId, StatusOutcome outcome)
        {
            Id = itemId;
            ActionType = TypeName.DatabaseServerConnection;
            ItemErrorsAndWarning = outcome;
        }

        protected override object GetActionParams(ExtendedBackupUpdatableProcessedInfo state)
        {
            return null;
        }
    }
}
