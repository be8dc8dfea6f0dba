/*
 * Contract for reading the current and default computer name and for setting a new one. The change
 * call returns nothing.
 */
using CoreStructure.HighLevelLogic.Settings;
using CoreStructure.ApiContracts;
using Microsoft.Win32.TaskScheduler;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions;

namespace CoreStructure.HighLevelLogic.Settings
{
	public interface IComputerNameManager
	{
		string GetDefaultComputerName();
		void ChangeComputerName(string computerName);
		string GetComputerName();
	}
}
