/*
 * Collects the updates that one processing step produces, split into actions and items at minor
 * and major level. Each Add method appends to its private list and also ORs the matching flag into
 * UpdateType. The getters hand out copies, so readers cannot alter the internal lists.
 * ActionCounter must be set by whoever fills this object, since nothing here updates it.
 */
using System.Collections.Generic;
using System.Linq;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
  public class FileBackupStateElements: IItemsActionsInformation
  {
    public int ActionCounter { get; set; }
    public UpdateType UpdateType { get; set; }
    private List<BackupAction> ActionsToMinor = new List<BackupAction>();
    private List<BackupAction> ActionsToMajor = new List<BackupAction>();
    private List<ExtendedBackupUpdatableProcessedInfo> InfoToMinor = new List<ExtendedBackupUpdatableProcessedInfo>();
    private List<ExtendedBackupUpdatableProcessedInfo> InfoToMajor = new List<ExtendedBackupUpdatableProcessedInfo>();

    internal void AddActionToMajor(BackupAction action)
    {
      ActionsToMajor.Add( action );
      // Flags accumulate through |, so calling AddActionToMajor and then AddItemToMinor leaves
      // ActionMajor|ItemMinor set.
      UpdateType |= CoreStructure.MultiBackupTask.State.Model.UpdateType.ActionMajor;
    }

    internal void AddActionToMinor( BackupAction action )
    {
      ActionsToMinor.Add( action );
      UpdateType |= CoreStructure.MultiBackupTask.State.Model.UpdateType.ActionMinor;
    }

    internal void AddItemToMinor( ExtendedBackupUpdatableProcessedInfo item )
    {
      InfoToMinor.Add( item );
      UpdateType |= CoreStructure.MultiBackupTask.State.Model.UpdateType.ItemMinor;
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
