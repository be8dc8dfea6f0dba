/*
 * Transfer update with a settable Guid id. It processes itself against the shared item state and
 * the action list.
 */
using System;
using System.Collections.Generic;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
	public interface ITransferInfo : IHasGetSetId<Guid>
	{
		/// <summary>
		/// Takes the state dictionary keyed by Guid, the actions and the current counter, and
		/// returns the resulting items and actions information.
		/// </summary>
		IItemsActionsInformation Process(IDictionary<Guid, ExtendedBackupUpdatableProcessedInfo> state, ActionsList actions, int actionCounter);
	}
}
