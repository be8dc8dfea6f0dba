/*
 * Day bit flags. For example, Monday|Wednesday is 0x2|0x8 = 0xA, and All, 0x7F, sets all seven day
 * bits.
 */
using System;

namespace CoreStructure.TaskScheduler.Enums
{
    /// <summary>
    /// Day of the week.
    /// </summary>
    [Flags]
    public enum DaysOfTheWeek
    {
        None = 0x0,
        Sunday = 0x1,
        Monday = 0x2,
        Tuesday = 0x4,
        Wednesday = 0x8,
        Thursday = 0x10,
        Friday = 0x20,
        Saturday = 0x40,
        All = 0x7F
    }
}
