using CoreStructure.Common.Helpers;
using CoreStructure.ApiContracts.InteractionWitnLocalSystem;
using IBardUtils;
using CoreStructure.ApiContracts;
using CoreStructure.Helpers;
using CoreStructure.FunctionalSubsystems.IBardSettings;
using Microsoft.Win32.TaskScheduler;
using CoreStructure.FunctionalSubsystems.IBardFS.ReadWrite;

namespace CoreStructure.HighLevelLogic.Settings
{
	/// <summary>
	/// Controls starting the client at logon for a given user, identified by SID.
	/// </summary>
	public interface IAutoStartManager
	{
		void AddToStartup(string userSid);
		void RemoveFromStartup(string userSid);
		bool IsStartup(string userSid);
		/// <summary>
		/// Adds or removes startup for the current context in one call.
		/// </summary>
		void ManageStartup(bool runAsStartup);
	}
}
