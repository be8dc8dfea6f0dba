using CoreStructure.ApiContracts.InteractionWitnLocalSystem;
using CoreStructure.ApiContracts;
using CoreStructure.Helpers;
using CoreStructure.FunctionalSubsystems.IBardSettings;
using Microsoft.Win32.TaskScheduler;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions;


namespace CoreStructure.HighLevelLogic.Settings
{
	/// <summary>
	/// Whether the server may log this client out remotely.
	/// </summary>
	public interface IRemoteLogoutManager
	{
		void ChangeRemoteLogout(bool remoteLogout);
		bool GetRemoteLogout();
	}
}
