/*
 * Picks the time-setting shape from a Task Scheduler trigger's repetition. With no repetition set,
 * the result is a begin time. A zero duration gives an interval option, which does not keep the
 * trigger's start boundary. Any other duration gives a repeat window.
 */
using System;
using Microsoft.Win32.TaskScheduler;

namespace Schedules.WindowsSchedules.TimeSettings
{
    public class WinTimeOptionFactory
    {
        public WinBaseTimeOption GetTimeOption(Trigger winTrigger)
        {
            if (!winTrigger.Repetition.IsSet())
            {
                return new WinBeginTimeOption(winTrigger.StartBoundary);
            }

            if (winTrigger.Repetition.Duration == TimeSpan.Zero)
            {
                return new WinIntervalMinutesOption(winTrigger.Repetition.Interval);
            }

            return new WinRepeatIntervalOption(winTrigger.StartBoundary, winTrigger.Repetition.Duration,
                winTrigger.Repetition.Interval);
        }
    }
}
