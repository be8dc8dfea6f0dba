/*
 * Connects app triggers to Windows Task Scheduler tasks through the TaskScheduler managed library.
 * Creating a schedule first deletes any task with the same name. It then builds a definition with
 * the highest run level, no battery limits, an optional idle condition, the converted triggers and
 * one exec action, and registers it in the root folder. Reading works in reverse: a task's single
 * trigger is mapped back to an app trigger by its daily, weekly or monthly type. Both converters
 * are created in the constructor rather than injected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32.TaskScheduler;
using Schedules.AppTriggers;
using Schedules.Converters.WindowsTriggersConverters;
using Trigger = Schedules.AppTriggers.Trigger;
using DailyTrigger = Microsoft.Win32.TaskScheduler.DailyTrigger;
using WeeklyTrigger = Microsoft.Win32.TaskScheduler.WeeklyTrigger;
using MonthlyTrigger = Microsoft.Win32.TaskScheduler.MonthlyTrigger;

namespace Schedules.WindowsSchedules
{
    public class WindowsScheduleManager : IWindowsScheduleManager
    {
        private readonly IAppToWinTriggerConverter _appToWinTriggerConverter;
        private readonly IWinToAppTriggerConverter _winToAppTriggerConverter;

        public WindowsScheduleManager()
        {
            _winToAppTriggerConverter = new WinToAppTriggerConverter();
            _appToWinTriggerConverter = new AppToWinTriggerConverter();
        }

        public void CreateWindowsSchedule(Trigger trigger, string systemName, string exePath, string actionParameters,
            bool runTaskAfterBreak)
        {
            using (var ts = new TaskService())
            {
                // Deleting first means creation replaces any existing task registered under the
                // same name.
                DeleteWindowsSchedule(systemName);
                var scheduleTaks = ToWindowsSchedule(trigger, exePath, actionParameters, runTaskAfterBreak);
                ts.RootFolder.RegisterTaskDefinition(systemName, scheduleTaks);
            }
        }

        /// <summary>
        /// Returns whatever GetTask finds for the name, and the TaskService is disposed before the
        /// Task is returned.
        /// </summary>
        public Task GetWindowsSchedule(string name)
        {
            TaskService ts = new TaskService();
            Task schedule = ts.GetTask(name);
            ts.Dispose();
            return schedule;
        }

        public void DeleteWindowsSchedule(string name)
        {
            var ts = new TaskService();
            // Deletion happens only when the task exists, so an unknown name causes no call to
            // DeleteTask.
            if (ts.GetTask(name) != null)
            {
                ts.RootFolder.DeleteTask(name, true);
            }
            ts.Dispose();
        }

        public Trigger GetAppTriggerFromWindowsSchedule(Task scheduleTask)
        {
            // Single throws unless the definition has exactly one trigger.
            var winTrigger = scheduleTask.Definition.Triggers.Single();
            return MapFromWindowsTriggers(winTrigger);
        }

        private TaskDefinition ToWindowsSchedule(Trigger trigger, string exePath, string actionParameters,
            bool runTaskAfterBreak)
        {
            var ts = new TaskService();
            // NewTask builds an unregistered definition. The service is disposed at the end, and
            // the definition is returned for the caller to register.
            var scheduleTask = ts.NewTask();
            scheduleTask.Principal.RunLevel = TaskRunLevel.Highest;

            scheduleTask.RegistrationInfo.Date = DateTime.Now;

            // StartWhenAvailable lets a missed run start once the machine is available again. The
            // two battery flags are cleared so the task can start and keep running on battery
            // power.
            scheduleTask.Settings.StartWhenAvailable = runTaskAfterBreak;
            scheduleTask.Settings.DisallowStartIfOnBatteries = false;
            scheduleTask.Settings.StopIfGoingOnBatteries = false;

            HandleOnIdleTrigger(trigger, scheduleTask);

            // The trigger converts itself, which selects the converter overload for its own type.
            // The result may be one Task Scheduler trigger or a list of them, and AddWinTrigger
            // handles both.
            var convertedTrigger = trigger.ConvertToSysSchedule(_appToWinTriggerConverter);
            AddWinTrigger(scheduleTask, convertedTrigger);

            scheduleTask.Actions.Add(new ExecAction(exePath, actionParameters));

            ts.Dispose();
            return scheduleTask;
        }

        private void AddWinTrigger(TaskDefinition scheduleDefinition, object convertedTrigger)
        {
            if (convertedTrigger is Microsoft.Win32.TaskScheduler.Trigger sigleTrigger)
            {
                scheduleDefinition.Triggers.Add(sigleTrigger);
                return;
            }
            
            // A result of any other type adds no trigger to the definition.
            if (convertedTrigger is List<Microsoft.Win32.TaskScheduler.Trigger> multiTrigger)
            {
                scheduleDefinition.Triggers.AddRange(multiTrigger);
                return;
            }
        }

        /// <summary>
        /// Only an events trigger with idle enabled and a minute count changes the definition: it
        /// sets the idle duration, sets WaitTimeout to zero, and makes the task run only when idle.
        /// Example: 10 minutes sets IdleDuration to 00:10:00.
        /// </summary>
        private void HandleOnIdleTrigger(Trigger trigger, TaskDefinition taksDefinition)
        {
            if (trigger is EventsTrigger eventTrigger)
            {
                if (eventTrigger.Events.computerIdle.Enabled)
                {
                    if (eventTrigger.Events.computerIdle.IdlenessMinutes != null)
                    {
                        var idlenessMinutes =
                            TimeSpan.FromMinutes((double) eventTrigger.Events.computerIdle.IdlenessMinutes);
                        taksDefinition.Settings.IdleSettings.WaitTimeout = TimeSpan.Zero;
                        taksDefinition.Settings.IdleSettings.IdleDuration = idlenessMinutes;
                        taksDefinition.Settings.RunOnlyIfIdle = true;
                    }
                }
            }
        }
        
        /// <summary>
        /// Only daily, weekly and monthly Windows triggers map back to app triggers; every other
        /// trigger type returns null.
        /// </summary>
        private Trigger MapFromWindowsTriggers(global::Microsoft.Win32.TaskScheduler.Trigger trigger)
        {
            switch (trigger.TriggerType)
            {
                case TaskTriggerType.Daily:
                    return _winToAppTriggerConverter.Convert((DailyTrigger) trigger);
                case TaskTriggerType.Weekly:
                    return _winToAppTriggerConverter.Convert((WeeklyTrigger) trigger);
                case TaskTriggerType.Monthly:
                    return _winToAppTriggerConverter.Convert((MonthlyTrigger) trigger);
                default:
                    return null;
            }
        }
    }
}
