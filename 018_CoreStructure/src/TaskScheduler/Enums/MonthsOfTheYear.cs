/*
 * Month bit flags, one bit per month starting with January at 0x1. For example, January|June is
 * 0x21, and All, 0xFFF, sets all twelve bits. There is no zero member.
 */
using System;

namespace CoreStructure.TaskScheduler.Enums
{
    /// <summary>
    /// Month of the year.
    /// </summary>
    [Flags]
    public enum MonthsOfTheYear
    {
        January = 0x1,
        February = 0x2,
        March = 0x4,
        April = 0x8,
        May = 0x10,
        June = 0x20,
        July = 0x40,
        August = 0x80,
        September = 0x100,
        October = 0x200,
        November = 0x400,
        December = 0x800,
        All = 0xFFF
    }
}
