/*
 * Settings holder that exposes a computer name and a remote-logout flag, both readable and
 * writable.
 */
using CoreStructure.HighLevelLogic.Settings;
using CoreStructure.ApiContracts;
using CoreStructure.RemoteCommunication;

namespace CoreStructure.HighLevelLogic.Settings
{
	public interface IRemoteUserSettings
	{
		string ComputerName { get; set; }
		bool AllowRemoteLogout { get; set; }
	}
}
