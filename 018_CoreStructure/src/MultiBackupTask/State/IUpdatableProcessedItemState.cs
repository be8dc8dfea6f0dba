/*
 * Read-only view of a processed item: its state Guid, business id, index, and whether it was seen
 * among the items. U is covariant.
 */
using System;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model;

namespace CoreStructure.MultiBackupTask.State
{
	public interface IUpdatableProcessedItemState<in T, out U>
	{
		Guid StateItemId { get; }
		U BusinessId { get; }
		bool SeenInItems { get; }
		int Index { get; }
	}
}
