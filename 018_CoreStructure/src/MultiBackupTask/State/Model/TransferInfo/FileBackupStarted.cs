/*
 * Marks a backup item as active when its file backup starts. Process fetches the item keyed by
 * TransferGroupId, sets an active status and reports the item as a major item update, without
 * touching actions or the counter.
 */
using System;
using System.Collections.Generic;
using CoreStructure.TransferTasksManagement;
using ApiControllers;
using CoreStructure.MultiTaskTransferInformation.Model;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
  
  public class FileBackupStarted : DatabaseBackupTransferInfoBase
  {
    public FileBackupStarted(Guid transferGroupId)
    {
      TransferGroupId = transferGroupId;
    }



    /// <summary>
    /// Exposes the same value as TransferGroupId under a second name.
    /// </summary>
    public Guid BackupOccurrenceId => TransferGroupId;

    
    public override IItemsActionsInformation Process( IDictionary<Guid, ExtendedBackupUpdatableProcessedInfo> itemStorage, ActionsList actions, int actionCounter )
    {
      ExtendedBackupUpdatableProcessedInfo info = itemStorage[TransferGroupId];
      info.Status = Status.ActiveStatus();
      
      return new ProcessStateElements( actionCounter ){InfoToMajor = new List<ExtendedBackupUpdatableProcessedInfo> {info}, UpdateType = UpdateType.ItemMajor};
    }
  }
}
