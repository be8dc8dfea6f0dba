/*
 * Applies a failed or warned upload to a file item's last FileUpload action. The constructors take
 * either a task and group or only a group, each with an event, and the variant without an event
 * substitutes an unknown upload error. Process attaches the event as the action's only issue and
 * completes the action.
 */
using System;
using System.Collections.Generic;
using CoreStructure.MultiTaskTransferInformation.Model;
using CoreStructure.TransferTasksManagement;
using Status = ApiControllers.Status;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
  public class FileUploadError : FileBackupTaskInfoBase
  {
    private readonly StateEvent _state;

    public FileUploadError( ITransferTask transferTask, ITransferGroup transferGroup, StateEvent state ) : base(
      transferTask, transferGroup )
    {
      _state = state;
    }

    /// <summary>
    /// Without a given event the upload failed for an unknown reason.
    /// </summary>
    public FileUploadError( ITransferTask transferTask, ITransferGroup transferGroup ) : this( transferTask, transferGroup,
      new StateEvent( StateEvent.IssueType.Error, StateEvent.IssueReason.UnknownErrorWhileUploadingFile ) )
    {
    }

    public FileUploadError(ITransferGroup transferGroup, StateEvent state) : base( transferGroup )
    {
      _state = state;
    }

    public override IItemsActionsInformation Process( IDictionary<Guid, ExtendedBackupUpdatableProcessedInfo> itemStorage, ActionsList actions,
      int actionCounter )
    {
      var item = itemStorage[TransferGroupId];

      // Any other item type returns an empty result that keeps the incoming counter.
      if ( item.ItemType != Model.Item.ItemType.File )
      {
        return new ProcessStateElements( actionCounter );
      }
      
      var elements = new FileBackupStateElements();

      var ba = GetLastAction( actions, BackupAction.ActionType.TypeName.FileUpload );
      ba.Issues = new List<StateEvent>() {_state};
      // An Error event completes the action as Error; any other event type completes it as
      // Warning.
      ba.SetStatus( Status.CompletedStatus(_state.Type == StateEvent.IssueType.Error ? Status.StatusOutcome.Error: Status.StatusOutcome.Warning ));
      elements.AddActionToMajor(ba);
      // EmptyMinor is added on top of the ActionMajor flag already raised by AddActionToMajor.
      elements.UpdateType |= UpdateType.EmptyMinor;
      elements.ActionCounter = actionCounter;
      return elements;
    }
  }
}
