/*
 * Multi-item monitor. It maps update-message ids to state-item ids, takes updates through
 * IStateChanged, and reports the recent state plus error and warning reasons keyed by long.
 */
using CoreStructure.MultiBackupTask.State;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using System;
using System.Collections.Generic;

namespace CoreStructure.MultiBackupTask.State
{
	/// <summary>
	/// UpdateMessage is contravariant (in), so a monitor for a base message type can stand in where
	/// one for a derived type is needed.
	/// </summary>
	public interface IMultiItemStateMonitor<UpdateMessageId, StateItemId, in UpdateMessage> : IStateChanged<UpdateMessage>
	{
		Guid MultiTaskActionsItemId { get; }
		void AddMapping(UpdateMessageId updateMessageId, StateItemId stateItemId);
		RecentState GetRecentState();
		Dictionary<long, List<IssueReason>> GetBackupErrorReasons();
		Dictionary<long, List<IssueReason>> GetBackupWarnReasons();
	}
}
