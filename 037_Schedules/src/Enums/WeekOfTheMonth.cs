/*
 * Week-of-month values start at 1, not 0, and LastWeek takes 5.
 */
namespace Schedules.Enums
{
    public enum WeekOfTheMonth : int
    {
        FirstWeek = 1,
        SecondWeek = 2,
        ThirdWeek = 3,
        FourthWeek = 4,
        LastWeek = 5
    }
}
