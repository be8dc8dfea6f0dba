/*
 * Maps each app time-settings option to its Windows counterpart and back, with one overload pair
 * per option kind. App options hold times of day and minute counts, while the Windows options hold
 * DateTime boundaries on today's date and TimeSpan intervals. RepeatInterval takes extra steps:
 * its begin and end times become a start, a duration that may cross midnight, and an interval
 * clamped to that duration.
 */
using System;

using Schedules.TimeSettings;
using Schedules.WindowsSchedules.TimeSettings;

namespace Schedules.Converters.TimeSettingsConverters
{
    public class TimeSettingsConverter : ITimeSettingsConverter
    {
        public WinBeginTimeOption ConvertToWinTimeOption(BeginTimeOption timeOption)
        {
            // Anchors the time of day on the current local date; only hours and minutes are
            // carried over, so any seconds in BeginTime are dropped.
            DateTime today = DateTime.Today;
            today = today.AddHours(timeOption.BeginTime.Hours);
            return new WinBeginTimeOption(today.AddMinutes(timeOption.BeginTime.Minutes));
        }

        public WinIntervalMinutesOption ConvertToWinTimeOption(IntervalMinutesOption timeOption)
        {
            return new WinIntervalMinutesOption(TimeSpan.FromMinutes(timeOption.IntervalMinutes));
        }

        public WinRepeatIntervalOption ConvertToWinTimeOption(RepeatIntervalOption timeOption)
        {
            var today = DateTime.Today;
            today = today.AddHours(timeOption.BeginTime.Hours);
            var start = today.AddMinutes(timeOption.BeginTime.Minutes);

            // The duration wraps past midnight when EndTime is earlier than BeginTime.
            var duration = CalculateDuration(timeOption.BeginTime, timeOption.EndTime);

            // Clamps the interval to between 0 and the duration in minutes; for example, 90
            // minutes in a 60-minute window becomes 60, and a negative value becomes 0.
            var interval = TimeSpan.FromMinutes(Math.Max(Math.Min(timeOption.IntervalMinutes, duration.TotalMinutes), 0));

            return new WinRepeatIntervalOption(start, duration, interval);
        }

        public WinIntervalActionLimitOption ConvertToWinTimeOption(IntervalActionLimitOption timeOption)
        {
            return new WinIntervalActionLimitOption(TimeSpan.FromMinutes(timeOption.IntervalActionLimit));
        }

        public BeginTimeOption ConvertFromWinTimeOption(WinBeginTimeOption timeOption)
        {
            return new BeginTimeOption { BeginTime = timeOption.StartBoundary.TimeOfDay };
        }

        public IntervalMinutesOption ConvertFromWinTimeOption(WinIntervalMinutesOption timeOption)
        {
            // The int cast truncates any fractional minutes.
            return new IntervalMinutesOption { IntervalMinutes = (int)timeOption.Interval.TotalMinutes };
        }

        public RepeatIntervalOption ConvertFromWinTimeOption(WinRepeatIntervalOption timeOption)
        {
            // Rebuilds the end as the start's time of day plus the duration, so 22:00 + 4h gives
            // 26:00.
            var endTime = timeOption.StartBoundary.TimeOfDay + timeOption.Duration;

            // Past a full day the day part is dropped, so 26:00 becomes 02:00; exactly 24:00 is
            // not greater than one day and stays as it is.
            if (endTime > TimeSpan.FromDays(1))
            {
                endTime = new TimeSpan(endTime.Hours, endTime.Minutes, endTime.Seconds);
            }

            return new RepeatIntervalOption
            {
                BeginTime = timeOption.StartBoundary.TimeOfDay,
                EndTime = endTime,
                IntervalMinutes = (int)timeOption.Interval.TotalMinutes
            };
        }

        public IntervalActionLimitOption ConvertFromWinTimeOption(WinIntervalActionLimitOption timeOption)
        {
            return new IntervalActionLimitOption { IntervalActionLimit = (int)timeOption.Interval.TotalMinutes };
        }

        private TimeSpan CalculateDuration(TimeSpan startTime, TimeSpan endTime)
        {
            // An end before the start means the window closes the next day: 24h - 22:00 + 02:00 =
            // 4h. Equal times give zero.
            if (endTime < startTime)
            {
                return TimeSpan.FromHours(24) - startTime + endTime;
            }

            return endTime - startTime;
        }
    }
}
