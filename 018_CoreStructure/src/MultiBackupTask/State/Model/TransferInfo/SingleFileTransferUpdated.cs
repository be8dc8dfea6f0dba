/*
 * Turns a progress report for one transfer task into action and item updates. The constructor
 * snapshots the group's sent and total bytes, and Process copies them to the item when they
 * differ. For files still in the queue it creates, advances or completes the task's action,
 * switching a waiting action to an upload once transfer begins. A stopped task that left the queue
 * fails its last upload action, and the final counter is written back to the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CoreStructure.MultiTaskTransferInformation.Model;
using CoreStructure.TransferTasksManagement;
using ApiControllers;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
  public class SingleFileTransferUpdated : FileBackupTaskInfoBase
  {
    private long TotalBytesSentSoFar;
    private long TotalBytes;
    public SingleFileTransferUpdated( ITransferTask transferTask, ITransferGroup transferGroup ) : base( transferTask,
      transferGroup )
    {
      TotalBytesSentSoFar = transferGroup.TransferGroupSentBytes;
      TotalBytes = transferGroup.TransferGroupTotalBytes;
    }

    public override IItemsActionsInformation Process(IDictionary<Guid, ExtendedBackupUpdatableProcessedInfo> stateStorage, ActionsList actions, int actionCounter)
    {
      var elements = new FileBackupStateElements();
      var updatedInfo = stateStorage[Id];

      // Only a real change adds the item as a minor update, so repeated reports with equal byte
      // counts add nothing for the item.
      if ( updatedInfo.TotalBytesB != TotalBytes || updatedInfo.SentBytesB != TotalBytesSentSoFar)
      {
        updatedInfo.SentBytesB = TotalBytesSentSoFar;
        updatedInfo.TotalBytesB = TotalBytes;
        elements.AddItemToMinor( updatedInfo );
      }


      // For directories a fresh empty result with the incoming counter is returned. The byte
      // counts already written into the item remain, but none of the collected elements are passed
      // on.
      if (GetTransferItemType()== TransferItemType.Directory)
      {
        return new ProcessStateElements( actionCounter );
      }

      switch (_transferTask.QueueStatus)
      {
        case QueueStatus.Added:
          // A queued task that is not yet transferring gets a WaitingForTransfer action; one that
          // is transferring gets a FileUpload action.
          BackupAction.ActionType.TypeName actionTypeName = _transferTask.Status == TransferStatus.Transferring
            ? BackupAction.ActionType.TypeName.FileUpload
            : BackupAction.ActionType.TypeName.WaitingForTransfer;
          string fileName = _transferTask.LocalPath.GetFileName();
          BackupAction ba = GetLastAction( actions );

          // With no earlier action, one is started. If it is already an upload, any earlier
          // WaitingForTransfer action is completed successfully first, so that action does not
          // stay active.
          if (ba == null)
          {
            ba = new BackupAction( Id, GetNewActionIndex( actions ), actionCounter += 1, actionTypeName, ActionParams,
              Status.ActiveStatus(), ActionIdentifier );

            if (actionTypeName == BackupAction.ActionType.TypeName.FileUpload)
            {
              var previousBackup = GetLastAction( actions, BackupAction.ActionType.TypeName.WaitingForTransfer );
              if (previousBackup != null)
              {
                  previousBackup.SetStatus(Status.CompletedStatus(Status.StatusOutcome.Success));
                  elements.AddActionToMinor(previousBackup);
                  elements.UpdateType |= UpdateType.EmptyMinor;
              }
              ba.Progress = GetActualProgress();
            }

            actions.Add( ba );
            elements.AddActionToMajor( ba );
          }

          else
          {
            BackupAction hackAction = null;
            // When the task moves from waiting to uploading, the waiting action is completed and a
            // separate upload action is added with the next counter; for example, counter 7 gives
            // the new action 8 and a result counter of 8.
            if (ba.Type.Name == BackupAction.ActionType.TypeName.WaitingForTransfer &&
                actionTypeName == BackupAction.ActionType.TypeName.FileUpload)
            {
              ba.SetStatus( Status.CompletedStatus( Status.StatusOutcome.Success ) );
              elements.AddActionToMajor( ba );
              hackAction = new BackupAction( Id, GetNewActionIndex( actions ),
                                             actionCounter += 1,
                                             BackupAction.ActionType.TypeName.FileUpload, ActionParams, Status.ActiveStatus(),
                                             ActionIdentifier ) { Progress = GetActualProgress() };
              actions.Add( hackAction );
              elements.AddActionToMinor( hackAction );
              elements.AddActionToMajor( hackAction );
              elements.AddItemToMinor(updatedInfo);
            }
            else
            {
              // Progress is re-sent only when the byte value changed, which limits minor updates
              // to real movement.
              if (ba.Progress == null || ba.Progress.Value != GetActualProgress().Value)
              {
                ba.Progress = GetActualProgress();
                elements.AddActionToMinor( ba );
              }
            }

            // Completion marks ba as successful and also reports the item as a minor update.
            if ( _transferTask.Status == TransferStatus.Completed )
            {
              ba.SetStatus(Status.CompletedStatus(Status.StatusOutcome.Success));
              elements.AddActionToMajor(ba);
              elements.AddItemToMinor(updatedInfo);
              elements.UpdateType |= UpdateType.ItemMinor;
            }
          }


          break;
        case QueueStatus.Left:

          if ( updatedInfo.ItemType == Model.Item.ItemType.File )
          {
            switch ( _transferTask.Status )
            {
              // Only a stopped task fails its last FileUpload action; other statuses, or a file
              // with no upload action, produce no change.
              case TransferStatus.Stopped:
                BackupAction ba2 = GetLastAction( actions, BackupAction.ActionType.TypeName.FileUpload );
                if ( ba2 == null )
                  break;
                ba2.SetStatus(Status.CompletedStatus(Status.StatusOutcome.Error));
                elements.AddActionToMajor(ba2);
                elements.UpdateType |= UpdateType.EmptyMinor;
                elements.ActionCounter = actionCounter;
                break;
            }
          }
          break;
      }
      elements.ActionCounter = actionCounter;
      return elements;
    }
  }
}
