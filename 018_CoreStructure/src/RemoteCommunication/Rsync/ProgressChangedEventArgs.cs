/*
 * Event data whose CurrentProgress reads the action's Progress on each access, so it reports the
 * live value rather than a snapshot.
 */
using System;
namespace CoreStructure.RemoteCommunication.Rsync
{
	public class ProgressChangedEventArgs : EventArgs
	{
		private readonly IRemoteAction _progressedAction;
		public ProgressChangedEventArgs(IRemoteAction progressedAction)
		{
			this._progressedAction = progressedAction;
		}
		public float CurrentProgress => _progressedAction.Progress;
	}
}
