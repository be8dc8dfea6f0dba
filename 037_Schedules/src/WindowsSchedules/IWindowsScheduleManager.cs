/*
 * Creates, fetches and deletes Task Scheduler tasks by name, and turns a fetched task back into an
 * app trigger.
 */
using Microsoft.Win32.TaskScheduler;
using Newtonsoft.Json;
using Schedules.AppTriggers;
using Schedules.Converters.TimeSettingsConverters;
using Schedules.Converters.WindowsTriggersConverters;
using Schedules.Enums;

namespace Schedules.WindowsSchedules
{
    public interface IWindowsScheduleManager
    {
        void CreateWindowsSchedule(AppTriggers.Trigger trigger, string systemName, string exePath, string actionParameters, bool runTaskAfterBreak);
        Task GetWindowsSchedule(string name);
        /// <summary>
        /// Takes a Task, such as one from GetWindowsSchedule, and builds the matching app trigger.
        /// </summary>
        AppTriggers.Trigger GetAppTriggerFromWindowsSchedule(Task scheduleTask);
        void DeleteWindowsSchedule(string name);
    }
}
