/*
 * Reports the start of the new-databases check for an item. Its outcome stays null until SetState
 * is called, and without params its actions carry none.
 */
using ApiControllers;
using System;
using static CoreStructure.MultiBackupTask.State.Model.BackupAction;
using static CoreStructure.MultiBackupTask.State.Model.BackupAction.ActionType;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
    public class CheckingNewDatabasesToAddStarted : DatabaseBackupTransferInfoBase
    {
        public CheckingNewDatabasesToAddStarted(Guid itemId)
        {
            Id = itemId;
            ActionType = TypeName.NewDatabasesCheck;
        }

        /// <summary>
        /// Takes effect only if called before Process; a null outcome means progress only, no error
        /// or warning.
        /// </summary>
        public void SetState(StatusOutcome status)
        {
            ItemErrorsAndWarning = status;
        }

        protected override object GetActionParams(ExtendedBackupUpdatableProcessedInfo state)
        {
            return null;
        }
    }
}
