/*
 * Contract that turns a trigger id into a schedule name and parameter string, and gives a launcher
 * path.
 */
using CoreStructure.TaskScheduler;
using S = Schedules;
using Schedules.Schedules;
using CoreStructure.MultiDatabaseBackup;

namespace CoreStructure.HighLevelLogic.Schedules
{
	public interface IScheduleNamingService
	{
		string GetScheduleName(long triggerId);
		string GetLauncherPath();
		string GetScheduleParameters(long triggerId);
	}
}
