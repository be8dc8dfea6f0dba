using CoreStructure.ApiContracts.InteractionWitnLocalSystem;
using CoreStructure.HighLevelLogic.Settings;
using CoreStructure.ApiContracts;
using CoreStructure.Helpers;
using CoreStructure.HighLevelLogic.RemoteCommunication;
using CoreStructure.FunctionalSubsystems.IBardSettings;
using Microsoft.Win32.TaskScheduler;
using GarraNia.Authorization;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.SqlRepository;

namespace CoreStructure.HighLevelLogic.Settings
{
	/// <summary>
	/// Manages the name this computer shows on the backup server.
	/// </summary>
	public interface IComputerNameManager
	{
		string GetDefaultComputerName();
		/// <summary>
		/// The change is also sent to the server as a remote action.
		/// </summary>
		void ChangeComputerName(string computerName);
		string GetComputerName();
	}
}
