namespace CoreStructure.TaskScheduler.Enums
{
    /// <summary>
    /// Week of the month.
    /// </summary>
    public enum WeekOfTheMonth
    {
        /// <summary>
        /// Starts at 1; LastWeek is 5.
        /// </summary>
        FirstWeek = 1,
        SecondWeek,
        ThirdWeek,
        FourthWeek,
        LastWeek
    }
}
