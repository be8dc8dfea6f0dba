/*
 * Remote action that also exposes the root node's identifier on the server.
 */
using CoreStructure.RemoteCommunication.Rsync;

namespace CoreStructure.RemoteCommunication.Actions.Synchronize
{
	public interface IUpdateSynchronizationRootAction : IRemoteAction
	{
		long RootNodeIdOnServer { get; }
	}
}
