/*
 * Opens a DatabaseServerConnection action for an item, with no params. A later
 * finished-with-errors info of the same type then updates this action rather than starting
 * another.
 */
using ApiControllers;
using System;
using static CoreStructure.MultiBackupTask.State.Model.BackupAction.ActionType;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
    public class CheckingServerConnectionStarted : DatabaseBackupTransferInfoBase
    {
        public CheckingServerConnectionStarted(Guid itemId)
        {
            Id = itemId;
            ActionType = TypeName.DatabaseServerConnection;
        }

        protected override object GetActionParams(ExtendedBackupUpdatableProcessedInfo state)
        {
            return null;
        }
    }
}
