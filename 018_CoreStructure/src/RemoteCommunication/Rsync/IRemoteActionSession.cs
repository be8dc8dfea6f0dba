/*
 * Network session that performs remote actions and reports its RemoteActionSessionState through
 * ActionStateChanged, alongside its ConnectionState.
 */
using System;

namespace CoreStructure.RemoteCommunication.Rsync
{

	public interface IRemoteActionSession : INetworkSession
	{
		void PerformAction(IRemoteAction remoteAction);
		RemoteActionSessionState ActionState { get; }

		event System.EventHandler<EventArgs> ActionStateChanged;

		ConnectionState ConnectionState { get; }
	}
}
