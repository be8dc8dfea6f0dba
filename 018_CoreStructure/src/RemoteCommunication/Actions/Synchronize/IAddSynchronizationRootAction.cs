/*
 * Disposable remote action that raises SynchronizationRootAdded to report that a synchronization
 * root was added.
 */
using System;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Rsync;

namespace CoreStructure.RemoteCommunication.Actions.Synchronize
{
	public interface IAddSynchronizationRootAction : IRemoteAction, IDisposable
	{
		event EventHandler<SynchronizationRootAddedEventArgs> SynchronizationRootAdded;
	}
}
