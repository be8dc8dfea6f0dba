/*
 * Holds the result of one processing step: public lists for minor and major action and item
 * updates, the action counter, and a flag set telling which kinds of update changed. Callers
 * either fill the lists directly and set UpdateType themselves, or call AddAction, which sorts an
 * action by the flags passed in. The getters return copies of the lists.
 */
using System.Collections.Generic;
using System.Linq;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
  public class ProcessStateElements : IItemsActionsInformation
  {
    public List<BackupAction> ActionsToMinor = new List<BackupAction>();
    public List<BackupAction> ActionsToMajor = new List<BackupAction>();
    public List<ExtendedBackupUpdatableProcessedInfo> InfoToMinor = new List<ExtendedBackupUpdatableProcessedInfo>();
    public List<ExtendedBackupUpdatableProcessedInfo> InfoToMajor = new List<ExtendedBackupUpdatableProcessedInfo>();

    public ProcessStateElements( int actionCounter)
    {
      ActionCounter = actionCounter;
    }
    public int ActionCounter { get; set; }
    public UpdateType UpdateType { get; set; }

    public void AddAction( BackupAction action, UpdateType updateType )
    {
      // Both checks run independently, so flags holding ActionMajor and ActionMinor put the action
      // in both lists, and flags holding neither add nothing. AddAction never changes UpdateType.
      if ((updateType & CoreStructure.MultiBackupTask.State.Model.UpdateType.ActionMajor) == CoreStructure.MultiBackupTask.State.Model.UpdateType.ActionMajor)
      {
        ActionsToMajor.Add( action );
      }

      if ((updateType & CoreStructure.MultiBackupTask.State.Model.UpdateType.ActionMinor) == CoreStructure.MultiBackupTask.State.Model.UpdateType.ActionMinor)
      {
        ActionsToMinor.Add( action );
      }
    }

    public IList<BackupAction> GetActionsMinor()
    {
      return ActionsToMinor.ToList();
    }

    public IList<BackupAction> GetActionsMajor()
    {
      return ActionsToMajor.ToList();
    }

    public IList<ExtendedBackupUpdatableProcessedInfo> GetItemsMinor()
    {
      return InfoToMinor.ToList();
    }

    public IList<ExtendedBackupUpdatableProcessedInfo> GetItemsMajor()
    {
      return InfoToMajor.ToList();
    }
  }
}
