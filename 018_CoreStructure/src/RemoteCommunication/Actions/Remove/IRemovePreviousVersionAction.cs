/*
 * Disposable remote action that raises FileVersionRemovedSuccessfully to report that an earlier
 * file version was removed.
 */
using System;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Rsync;

namespace CoreStructure.RemoteCommunication.Actions.Remove
{
	public interface IRemovePreviousVersionAction : IRemoteAction, IDisposable
	{
		event EventHandler<FileVersionRemovedSuccessfullyEventArgs> FileVersionRemovedSuccessfully;
	}
}
