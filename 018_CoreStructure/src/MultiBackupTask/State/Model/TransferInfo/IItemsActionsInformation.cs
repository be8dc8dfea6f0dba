/*
 * Result of processing one update: actions and items split into major and minor lists, the
 * UpdateType flags that say what changed, and an action counter.
 */
using System.Collections.Generic;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
	public interface IItemsActionsInformation
	{
		IList<BackupAction> GetActionsMinor();
		IList<BackupAction> GetActionsMajor();
		IList<ExtendedBackupUpdatableProcessedInfo> GetItemsMinor();
		IList<ExtendedBackupUpdatableProcessedInfo> GetItemsMajor();
		UpdateType UpdateType { get; }
		int ActionCounter { get; }
	}
}
