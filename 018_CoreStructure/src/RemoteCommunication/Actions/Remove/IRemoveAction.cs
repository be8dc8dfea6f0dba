/*
 * Disposable remote action that raises ItemRemovedSuccessfully to report a successful removal.
 */
using System;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Rsync;

namespace CoreStructure.RemoteCommunication.Actions.Remove
{
	public interface IRemoveAction : IRemoteAction, IDisposable
	{
		event EventHandler<ItemRemovedSuccessfullyEventArgs> ItemRemovedSuccessfully;
	}
}
