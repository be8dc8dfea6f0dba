namespace CoreStructure.TaskScheduler
{
	/// <summary>
	/// Each value is the character code of a letter, so it fits in ushort; for example, 'N' is 78.
	/// </summary>
	public enum ScheduleType : ushort
	{
		Normal = (int) 'N',
		//backup often - default
		DbOftenBackupDefault = (int) 'D',
		//backup optimal - default
		DbOptimalBackupDefault = (int) 'B',
		//backup weekly - default
		DbWeeklyBackupDefault = (int) 'W',
		//backup often - default
		FileOftenBackupDefault = (int) 'F',
		//backup optimal - default
		FileOptimalBackupDefault = (int) 'O',
		//backup weekly - default
		FileWeeklyBackupDefault = (int) 'E',
		//backup often - default
		PostgresOftenBackupDefault = (int) 'P',
		//backup optimal - default
		PostgresOptimalBackupDefault = (int) 'R',
		//backup weekly - default
		PostgresWeeklyBackupDefault = (int) 'S',

        /// <summary>
        /// These use char constants directly, which convert implicitly to ushort.
        /// </summary>
        DatabaseBackupDefault = 'T',
        FileBackupDefault = 'U',
        WeeklyDefault = 'V'
    }
}
