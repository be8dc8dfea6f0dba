/*
 * Remote action exposing a SynchronizationRootRemovedEventArgs event that subscribers attach to
 * for root removal.
 */
using System;
using CoreStructure.RemoteCommunication.Rsync;

namespace CoreStructure.RemoteCommunication.Actions.Synchronize
{
	public interface IRemoveSynchronizationRootAction : IRemoteAction
	{
		event EventHandler<SynchronizationRootRemovedEventArgs> SynchronizationRootRemoved;
	}
}
