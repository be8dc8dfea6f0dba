/*
 * Translates between the app's seven-entry weekday mask and the Task Scheduler DaysOfTheWeek
 * bit-flag enum, in both directions. The mask is ordered Monday first. AppToWinTriggerConverter
 * uses ConvertToDaysOfTheWeek when building a weekly trigger, and WinToAppTriggerConverter uses
 * ConvertFromDaysOfTheWeek when reading one back. Both methods must keep the same index order for
 * a round trip to return the same days.
 */
using System;

using Microsoft.Win32.TaskScheduler;

namespace Schedules.Converters.ConversionHelpers
{
    public class DaysWeekConverter
    {
        internal DaysOfTheWeek ConvertToDaysOfTheWeek(bool[] weekDays)
        {
            // A mask that is not exactly seven long throws instead of silently dropping or
            // ignoring days.
            if (weekDays.Length != 7)
            {
                throw new Exception("Invalid data");
            }

            // Starts with no bits set, so an all-false mask returns an empty flag value.
            var daysOfWeek = new DaysOfTheWeek();

            // Index 0 is Monday and index 6 is Sunday; for example [true, false, true, false,
            // false, false, true] yields Monday | Wednesday | Sunday.
            if (weekDays[0])
            {
                daysOfWeek |= DaysOfTheWeek.Monday;
            }

            if (weekDays[1])
            {
                daysOfWeek |= DaysOfTheWeek.Tuesday;
            }

            if (weekDays[2])
            {
                daysOfWeek |= DaysOfTheWeek.Wednesday;
            }

            if (weekDays[3])
            {
                daysOfWeek |= DaysOfTheWeek.Thursday;
            }

            if (weekDays[4])
            {
                daysOfWeek |= DaysOfTheWeek.Friday;
            }

            if (weekDays[5])
            {
                daysOfWeek |= DaysOfTheWeek.Saturday;
            }

            if (weekDays[6])
            {
                daysOfWeek |= DaysOfTheWeek.Sunday;
            }

            return daysOfWeek;
        }

        internal bool[] ConvertFromDaysOfTheWeek(DaysOfTheWeek daysOfTheWeek)
        {
            // Each day bit is tested on its own, so a combined value such as Monday | Friday sets
            // indices 0 and 4 and leaves the rest false.
            var result = new bool[7];

            if ((int)DaysOfTheWeek.Monday == ((int)daysOfTheWeek & (int)DaysOfTheWeek.Monday))
            {
                result[0] = true;
            }

            if ((int)DaysOfTheWeek.Tuesday == ((int)daysOfTheWeek & (int)DaysOfTheWeek.Tuesday))
            {
                result[1] = true;
            }

            if ((int)DaysOfTheWeek.Wednesday == ((int)daysOfTheWeek & (int)DaysOfTheWeek.Wednesday))
            {
                result[2] = true;
            }

            if ((int)DaysOfTheWeek.Thursday == ((int)daysOfTheWeek & (int)DaysOfTheWeek.Thursday))
            {
                result[3] = true;
            }

            if ((int)DaysOfTheWeek.Friday == ((int)daysOfTheWeek & (int)DaysOfTheWeek.Friday))
            {
                result[4] = true;
            }

            if ((int)DaysOfTheWeek.Saturday == ((int)daysOfTheWeek & (int)DaysOfTheWeek.Saturday))
            {
                result[5] = true;
            }

            if ((int)DaysOfTheWeek.Sunday == ((int)daysOfTheWeek & (int)DaysOfTheWeek.Sunday))
            {
                result[6] = true;
            }

            return result;
        }
    }
}
