/*
 * Update with no content of its own that only sets ForceUpdate, defaulting to None.
 */
namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
  public class TriggerUpdateAction: DatabaseBackupTransferInfoBase
  {
    public TriggerUpdateAction( UpdateType updateType = UpdateType.None )
    {
      ForceUpdate = updateType;
    }
  }
}
