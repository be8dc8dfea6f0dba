using CoreStructure.ApiContracts.InteractionWitnLocalSystem;
using CoreStructure.Common.Helpers;
using CoreStructure.FunctionalSubsystems.IBardSettings;
using CoreStructure.Helpers;
using Schedules.SystemSettings;
using BaseStructures.Enums;
using Com.Calvavik.Security;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.FunctionalSubsystems.IBardFS.Location;
using CoreStructure.SqlRepository;
using CoreStructure.HighLevelLogic.TasksHelpers;

namespace CoreStructure.HighLevelLogic.Settings
{
	/// <summary>
	/// Folder for temporary files such as database dumps before upload.
	/// </summary>
	public interface ITempDirPathSetting
	{
		string GetTempDirPath();
		void ChangeTempDirPath(string path);
	}
}
