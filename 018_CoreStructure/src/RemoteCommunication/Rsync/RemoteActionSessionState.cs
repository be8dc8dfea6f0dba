/*
 * Seven session phases, Created through Closed, exposed by IRemoteActionSession.ActionState.
 */
namespace CoreStructure.RemoteCommunication.Rsync
{
	public enum RemoteActionSessionState
	{
		Created,
		Preparing,
		Connecting,
		Authenticating,
		Performing,
		Closing,
		Closed
	}
}
