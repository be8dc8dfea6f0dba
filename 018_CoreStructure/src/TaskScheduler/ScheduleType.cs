namespace CoreStructure.TaskScheduler
{
	/// <summary>
	/// Each value is the character code of a letter, so it fits in ushort; for example, 'N' is 78.
	/// </summary>
	public enum ScheduleType : ushort
	{
		Normal = 'N',
		//backup often - default
		DbOftenBackupDefault = 'D',
		//backup optimal - default
		DbOptimalBackupDefault = 'B',
		//backup weekly - default
		DbWeeklyBackupDefault = 'W',
		//backup often - default
		FileOftenBackupDefault = 'F',
		//backup optimal - default
		FileOptimalBackupDefault = 'O',
		//backup weekly - default
		FileWeeklyBackupDefault = 'E',
		//backup often - default
		PostgresOftenBackupDefault = 'P',
		//backup optimal - default
		PostgresOptimalBackupDefault = 'R',
		//backup weekly - default
		PostgresWeeklyBackupDefault = 'S',

        /// <summary>
        /// These use char constants directly, which convert implicitly to ushort.
        /// </summary>
        DatabaseBackupDefault = 'T',
        FileBackupDefault = 'U',
        WeeklyDefault = 'V'
    }
}
