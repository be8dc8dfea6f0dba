/*
 * Closes the analysis step of a backup item. Process takes the Analysis action returned by the
 * base class's GetLastAction and marks it completed with the outcome given at construction. It
 * stamps the local finish time and reports the action as a major action update. The action counter
 * passes through unchanged, since no action is created.
 */
using System;
using System.Collections.Generic;
using ApiControllers;
using CoreStructure.MultiTaskTransferInformation.Model;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
  public class AnalysisFinished : DatabaseBackupTransferInfoBase
  {
    private readonly Status.StatusOutcome _outcome;

    public AnalysisFinished( Status.StatusOutcome outcome,Guid transferGroupId )
    {
      _outcome = outcome;
      TransferGroupId = transferGroupId;
    }

    public override IItemsActionsInformation Process(IDictionary<Guid, ExtendedBackupUpdatableProcessedInfo> stateStorage, ActionsList actions, int actionCounter)
    {
      var analysisAction = GetLastAction( actions,BackupAction.ActionType.TypeName.Analysis );
      analysisAction.SetStatus( Status.CompletedStatus(_outcome));
      analysisAction.Finished = DateTime.Now;
      return new ProcessStateElements( actionCounter ){ActionsToMajor = new List<BackupAction> {analysisAction}, UpdateType = UpdateType.ActionMajor};
      }
  }
}
