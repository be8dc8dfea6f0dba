/*
 * Starts or updates an item's action of the given type, with default params and no outcome, using
 * the base processing.
 */
using System;
using static CoreStructure.MultiBackupTask.State.Model.BackupAction;
using static CoreStructure.MultiBackupTask.State.Model.BackupAction.ActionType;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
    public class NewActionStarted : DatabaseBackupTransferInfoBase
    {
        public NewActionStarted(TypeName actionTypeName, Guid itemId)
        {
            ActionType = actionTypeName;
            Id = itemId;
        }
    }
}
