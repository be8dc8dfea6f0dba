/*
 * Disposable remote action that raises FileNameChangedSuccessfully to report a successful rename.
 */
using System;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Rsync;

namespace CoreStructure.RemoteCommunication.Actions.Modify
{
	public interface IChangeFileNameAction : IRemoteAction, IDisposable
	{
		event EventHandler<FileNameChangedSuccessfullyEventArgs> FileNameChangedSuccessfully;
	}
}
