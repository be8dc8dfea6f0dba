/*
 * Maps each of the four app time-setting options to its Windows-side type and back. There is one
 * overload per option type, so the compiler picks the conversion from the argument's type.
 */
using Schedules.TimeSettings;
using Schedules.WindowsSchedules.TimeSettings;

namespace Schedules.Converters.TimeSettingsConverters
{
    public interface ITimeSettingsConverter
    {
        WinBeginTimeOption ConvertToWinTimeOption(BeginTimeOption timeOption);
        WinIntervalMinutesOption ConvertToWinTimeOption(IntervalMinutesOption timeOption);
        WinRepeatIntervalOption ConvertToWinTimeOption(RepeatIntervalOption timeOption);
        WinIntervalActionLimitOption ConvertToWinTimeOption(IntervalActionLimitOption timeOption);

        /// <summary>
        /// Each of these overloads takes the type that the matching ConvertToWinTimeOption returns,
        /// so the two sets pair up one to one.
        /// </summary>
        BeginTimeOption ConvertFromWinTimeOption(WinBeginTimeOption timeOption);
        IntervalMinutesOption ConvertFromWinTimeOption(WinIntervalMinutesOption timeOption);
        RepeatIntervalOption ConvertFromWinTimeOption(WinRepeatIntervalOption timeOption);
        IntervalActionLimitOption ConvertFromWinTimeOption(WinIntervalActionLimitOption timeOption);
    }
}
