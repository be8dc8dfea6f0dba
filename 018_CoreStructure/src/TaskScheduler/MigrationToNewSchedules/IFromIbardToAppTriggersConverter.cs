/*
 * Maps four trigger classes of this namespace to their Schedules.AppTriggers counterparts. An
 * OnIdleTrigger becomes an EventsTrigger; the others map to types of the same name.
 */
using System;
using Schedules.AppTriggers;

namespace CoreStructure.TaskScheduler.MigrationToNewSchedules
{
	public interface IFromIbardToAppTriggersConverter
	{
		Schedules.AppTriggers.DailyTrigger Convert(DailyTrigger dailyTrigger);
		Schedules.AppTriggers.WeeklyTrigger Convert(WeeklyTrigger weeklyTrigger);
		Schedules.AppTriggers.EventsTrigger Convert(OnIdleTrigger onIdleTrigger);
		Schedules.AppTriggers.MonthlyTrigger Convert(MonthlyTrigger monthlyTrigger);
	}
}
