/*
 * Two visitor interfaces convert app triggers to Task Scheduler triggers and back, with one
 * overload per trigger kind.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32.TaskScheduler;

namespace Schedules.Converters.WindowsTriggersConverters
{
    public interface IAppToWinTriggerConverter
    {
        DailyTrigger Convert(AppTriggers.DailyTrigger trigger);
        WeeklyTrigger Convert(AppTriggers.WeeklyTrigger trigger);
        /// <summary>
        /// An events trigger becomes a list of Task Scheduler triggers, while each of the other
        /// three kinds becomes a single trigger.
        /// </summary>
        List<Trigger> Convert(AppTriggers.EventsTrigger trigger);
        MonthlyTrigger Convert(AppTriggers.MonthlyTrigger trigger);
    }

    public interface IWinToAppTriggerConverter
    {
        AppTriggers.DailyTrigger Convert(DailyTrigger trigger);
        AppTriggers.WeeklyTrigger Convert(WeeklyTrigger trigger);
        /// <summary>
        /// Rebuilds one events trigger from a whole list of triggers.
        /// </summary>
        AppTriggers.EventsTrigger Convert(List<Trigger> trigger);
        AppTriggers.MonthlyTrigger Convert(MonthlyTrigger trigger);
    }
}
