/*
 * Contract for reading and changing a single boolean setting for remote logout.
 */
using CoreStructure.ApiContracts;
using Microsoft.Win32.TaskScheduler;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions;


namespace CoreStructure.HighLevelLogic.Settings
{
	public interface IRemoteLogoutManager
	{
		void ChangeRemoteLogout(bool remoteLogout);
		bool GetRemoteLogout();
	}
}
