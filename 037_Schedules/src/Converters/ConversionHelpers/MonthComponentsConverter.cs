/*
 * Converts month-related values between the app's boolean masks and the Task Scheduler forms. It
 * turns day-of-month flags into day numbers and back, and month flags into the MonthsOfTheYear
 * bit-flag enum and back. It can also build or check a complete list of days for a month. Day
 * counts come from the two constants: 31 for the long months, their average truncated to 29 for
 * February, and 30 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Win32.TaskScheduler;

namespace Schedules.Converters.ConversionHelpers
{
    public class MonthComponentsConverter
    {
        /// <summary>
        /// Highest number of days for a month.
        /// </summary>
        private const double MAX_DAYS = 31;
        /// <summary>
        /// Lowest number of days for a month.
        /// </summary>
        private const double MIN_DAYS = 28;

        /// <summary>
        /// Walks the mask and records each true index plus one, so the result is ascending and has
        /// one entry per true flag. For example, indices 0, 14 and 30 set give [1, 15, 31]; an
        /// all-false mask gives an empty array.
        /// </summary>
        internal int[] ConvertToDayNumbers(bool[] boolDays)
        {
            var tempIntDayes = new List<int>();

            // Fom 0 to array legth
            for (int count = 0; count < boolDays.Length; count++)
            {
                if (boolDays[count])
                {
                    // count + 1 convert array index to day number
                    tempIntDayes.Add(count + 1);
                }
            }

            return tempIntDayes.ToArray();
        }

        internal int[] GetAllDaysArray(MonthsOfTheYear month)
        {
            int daysQuantity;
            // Each test checks whether that month's bit is present, so a combined value that
            // contains any 31-day month, such as January | February, takes this branch.
            if (((int)MonthsOfTheYear.January == ((int)month & (int)MonthsOfTheYear.January)) ||
                ((int)MonthsOfTheYear.March == ((int)month & (int)MonthsOfTheYear.March)) ||
                ((int)MonthsOfTheYear.May == ((int)month & (int)MonthsOfTheYear.May)) ||
                ((int)MonthsOfTheYear.July == ((int)month & (int)MonthsOfTheYear.July)) ||
                ((int)MonthsOfTheYear.August == ((int)month & (int)MonthsOfTheYear.August)) ||
                ((int)MonthsOfTheYear.October == ((int)month & (int)MonthsOfTheYear.October)) ||
                ((int)MonthsOfTheYear.December == ((int)month & (int)MonthsOfTheYear.December)))
            {
                daysQuantity = (int)MAX_DAYS;
            }
            else if (month == MonthsOfTheYear.February)
            {
                // (31 + 28) / 2 = 29.5, which the cast truncates to 29, so February gets days 1 to
                // 29.
                daysQuantity = (int)((MAX_DAYS + MIN_DAYS) / 2);
            }
            else
            {
                // Any other value that has no 31-day month bit and is not exactly February gets 30
                // days.
                daysQuantity = (int)MAX_DAYS - 1;
            }

            int[] allDays = new int[daysQuantity];
            for (int i = 0; i < allDays.Length; i++)
            {
                allDays[i] = i + 1;
            }

            return allDays;
        }

        internal MonthsOfTheYear ConvertToMonthsOfYear(bool[] yearMonths, bool allMonths)
        {
            // When allMonths is true, the mask is not read at all.
            if (allMonths)
            {
                return MonthsOfTheYear.AllMonths;
            }

            var result = new MonthsOfTheYear();

            // Index i maps to bit 2^i, with index 0 as the lowest bit; for example, a mask true at
            // indices 0 and 2 sets bits 1 and 4.
            for (int i = 0; i < yearMonths.Length; i++)
            {
                double power = Math.Pow(2, i);
                if (yearMonths[i])
                {
                    result |= (MonthsOfTheYear)(short)power;
                }
            }

            return result;
        }

        internal bool[] ConvertFromDayNumbers(int[] intDays)
        {
            // Always 31 entries, whatever the month. Each day number n sets index n - 1, so [1,
            // 31] sets indices 0 and 30. A duplicate number sets the same entry again, and a
            // number outside 1 to 31 throws IndexOutOfRangeException.
            var days = new bool[31];

            for (int i = 0; i < intDays.Length; i++)
            {
                days[intDays[i] - 1] = true;
            }

            return days;
        }

        internal bool[] ConvertFromMonthsOfYear(MonthsOfTheYear month)
        {
            var monthMask = new bool[12];

            // Mirrors ConvertToMonthsOfYear: index i is true when bit 2^i is set, so a value of 5
            // gives true at indices 0 and 2 only.
            for (int i = 0; i < monthMask.Length; i++)
            {
                double power = Math.Pow(2, i);
                monthMask[i] = ((int)month & ((short)power)) == (short)power;
            }

            return monthMask;
        }

        /// <summary>
        /// Reports whether monthDays has as many entries as GetAllDaysArray would produce for the
        /// same month, using the same month tests; it compares only the count, not which days are
        /// listed.
        /// </summary>
        internal bool AllDays(int[] monthDays, MonthsOfTheYear month)
        {
            if (((int)MonthsOfTheYear.January == ((int)month & (int)MonthsOfTheYear.January)) ||
                ((int)MonthsOfTheYear.March == ((int)month & (int)MonthsOfTheYear.March)) ||
                ((int)MonthsOfTheYear.May == ((int)month & (int)MonthsOfTheYear.May)) ||
                ((int)MonthsOfTheYear.July == ((int)month & (int)MonthsOfTheYear.July)) ||
                ((int)MonthsOfTheYear.August == ((int)month & (int)MonthsOfTheYear.August)) ||
                ((int)MonthsOfTheYear.October == ((int)month & (int)MonthsOfTheYear.October)) ||
                ((int)MonthsOfTheYear.December == ((int)month & (int)MonthsOfTheYear.December)))
            {
                return monthDays.Length == (int)(MAX_DAYS);
            }
            else if (month == MonthsOfTheYear.February)
            {
                return monthDays.Length == (int)((MAX_DAYS + MIN_DAYS) / 2);
            }

            return monthDays.Length == (int)(MAX_DAYS - 1);
        }
    }
}
