/*
 * Records a transfer group's final outcome on its item. Process looks the item up by Id, which the
 * constructor sets from the transfer group id, overwrites its Outcome and reports the item as a
 * major update. No action is touched and the counter is passed through unchanged.
 */
using System;
using System.Collections.Generic;
using CoreStructure.TransferTasksManagement;
using ApiControllers;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
  public class FileBackupFinished : ITransferInfo, IHasGetSetId<Guid>
  {
    private readonly TransferGroupOutcome _outcome;

    public Guid Id { get; set; }


    public FileBackupFinished( Guid transferGroupId,TransferGroupOutcome outcome)
    {
      Id = transferGroupId;
      _outcome = outcome;
    }

    public IItemsActionsInformation Process( IDictionary<Guid, ExtendedBackupUpdatableProcessedInfo> itemStorage,
      ActionsList actions, int actionCounter )
    {
      ExtendedBackupUpdatableProcessedInfo infoToUpdate = itemStorage[Id];
      infoToUpdate.Outcome = _outcome;
      return new ProcessStateElements( actionCounter ){InfoToMajor = new List<ExtendedBackupUpdatableProcessedInfo>() {infoToUpdate}, UpdateType = UpdateType.ItemMajor};
      }
  }
}
