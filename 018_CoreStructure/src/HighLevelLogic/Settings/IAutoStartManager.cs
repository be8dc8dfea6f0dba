/*
 * Contract for adding, removing and checking startup registration for a user SID, plus a single
 * boolean switch.
 */
using CoreStructure.ApiContracts;
using Microsoft.Win32.TaskScheduler;

namespace CoreStructure.HighLevelLogic.Settings
{
	public interface IAutoStartManager
	{
		void AddToStartup(string userSid);
		void RemoveFromStartup(string userSid);
		bool IsStartup(string userSid);
		void ManageStartup(bool runAsStartup);
	}
}
