/*
 * Opens the analysis step of a backup item. Process reads the item keyed by Id from the shared
 * state storage, appends a new active Analysis action carrying that item's database name, and
 * reports the action as a major action update.
 */
using System;
using System.Collections.Generic;
using ApiControllers;
using CoreStructure.MultiTaskTransferInformation.Model;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
  public class AnalysisStarted : DatabaseBackupTransferInfoBase
  {
    public AnalysisStarted( Guid transferGroupId )
    {
      TransferGroupId = transferGroupId;
    }
    
    public override IItemsActionsInformation Process(IDictionary<Guid, ExtendedBackupUpdatableProcessedInfo> stateStorage, ActionsList actions, int actionCounter)
    {
      // A missing Id makes the dictionary indexer throw KeyNotFoundException.
      var element = stateStorage[Id];
      // actionCounter += 1 raises the local counter before the action takes it, and the same value
      // is returned; for example, an incoming 4 gives the action 5 and a result counter of 5.
      var analysisAction = new BackupAction( Id, GetNewActionIndex( actions ), actionCounter += 1, BackupAction.ActionType.TypeName.Analysis, new { Database = element.DatabaseName },
        Status.ActiveStatus(), new IdentityActionIdentifier() );
      actions.Add( analysisAction );
      return new ProcessStateElements( actionCounter ){ActionsToMajor = new List<BackupAction> {analysisAction}, UpdateType = UpdateType.ActionMajor};
    }
  }
}
