/*
 * Contract for getting and changing the temporary directory path, which is passed as a plain
 * string.
 */
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.HighLevelLogic.TasksHelpers;

namespace CoreStructure.HighLevelLogic.Settings
{
	public interface ITempDirPathSetting
	{
		string GetTempDirPath();
		void ChangeTempDirPath(string path);
	}
}
