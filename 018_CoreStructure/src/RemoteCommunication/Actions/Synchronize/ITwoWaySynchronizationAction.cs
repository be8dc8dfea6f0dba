/*
 * Remote action that also exposes a revision number as a long.
 */
using CoreStructure.RemoteCommunication.Rsync;

namespace CoreStructure.RemoteCommunication.Actions.Synchronize
{
	public interface ITwoWaySynchronizationAction : IRemoteAction
	{
		long Revision { get; }
	}
}
