/*
 * Sets an item's final outcome from both the transfer group outcome and the statuses of the item's
 * own actions, so a failed or warned action can downgrade a group that reported success. The worst
 * result wins, in the order Error, Warning, Success. That result is written both as the item's
 * Outcome and as a completed Status, and the item is then reported as a major update with the
 * counter unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ApiControllers;
using CoreStructure.MultiTaskTransferInformation.Model;
using CoreStructure.TransferTasksManagement;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
  public class FileBackupFinishedForceSetItemOutcome : ITransferInfo, IHasGetSetId<Guid>
  {
    private readonly TransferGroupOutcome _outcome;

    public Guid Id { get; set; }


    public FileBackupFinishedForceSetItemOutcome( Guid transferGroupId, TransferGroupOutcome outcome )
    {
      Id = transferGroupId;
      _outcome = outcome;
    }

    public IItemsActionsInformation Process( IDictionary<Guid, ExtendedBackupUpdatableProcessedInfo> itemStorage,
      ActionsList actions, int actionCounter )
    {
      ExtendedBackupUpdatableProcessedInfo infoToUpdate = itemStorage[Id];
      // Every action whose ItemId matches is considered, whatever its current state.
      var statusesToConsider = actions.Where( x => x.ItemId == Id ).Select( x => x.State.Status ).ToList();

      Status.StatusOutcome outcomeToSet = Status.StatusOutcome.Success;
      
      // For example, action outcomes Success and Warning with a Success group outcome skip this
      // branch and give Warning. Any Error action or an Error group outcome gives Error,
      // regardless of warnings.
      if (statusesToConsider.Any(x=>x.Outcome == Status.StatusOutcome.Error) || _outcome == TransferGroupOutcome.Error)
      {
        outcomeToSet = Status.StatusOutcome.Error;
      }
      else if ( statusesToConsider.Any( x => x.Outcome == Status.StatusOutcome.Warning ) || _outcome == TransferGroupOutcome.Warning)
      {
        outcomeToSet = Status.StatusOutcome.Warning;
      }

      switch (outcomeToSet)
      {
        case Status.StatusOutcome.Error:
          infoToUpdate.Outcome = TransferGroupOutcome.Error;
          break;
        case Status.StatusOutcome.Warning:
          infoToUpdate.Outcome = TransferGroupOutcome.Warning;
          break;
        case Status.StatusOutcome.Success:
          infoToUpdate.Outcome = TransferGroupOutcome.Success;
          break;
        default:
          throw new InvalidEnumArgumentException();
      }
      infoToUpdate.Status = Status.CompletedStatus( outcomeToSet );
      
      
      return new ProcessStateElements( actionCounter ){InfoToMajor = new List<ExtendedBackupUpdatableProcessedInfo>() {infoToUpdate}, UpdateType = UpdateType.ItemMajor};
    }
  }
}
