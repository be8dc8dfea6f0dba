/*
 * Backup-specific schedule on top of BaseScheduleData. It adds a default-id rule, factory methods
 * for all-allowed and all-forbidden grids, conversion between intervals and ticks, and a hash that
 * also covers the interval.
 */
using System;

namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements
{
	[Obsolete("Harmonogramy: Klasa tylko do migracji. Nowa klasa harmonogramu w JalraNia.TaskScheduler")]
	[Serializable]
	public class DBBackupScheduleData: BaseScheduleData
	{
        public DBBackupScheduleData(long ID, bool isDefaultSchedule)
            : base(ID, isDefaultSchedule)
        { }

		/// <summary>
		/// Named schedules start with a one-day interval, whereas the other constructors keep the
		/// base 15-minute default.
		/// </summary>
		public DBBackupScheduleData(long ID, string scheduleName)
			: base(ID, scheduleName)
		{
			MinimumIntervalBetweenBackups = TimeSpan.FromDays(1);
		}

		public DBBackupScheduleData(long ID)
            : this(ID, false)
        { }

        /// <summary>
        /// The base constructor first names the copy, either as default or with a generated name;
        /// data.CopyTo then overwrites id, name, named flag, limits and grid with data's values.
        /// </summary>
        public DBBackupScheduleData(BaseScheduleData data)
            :this(data.ProfileId, data.IsDefaultProfile)
        {
            data.CopyTo(this);
        }

		/// <summary>
		/// Tworzy harmonogram ustawiony tak, żeby codziennie o dowolnej porze wykonywać backup.
		/// </summary>
		/// <returns></returns>
		public static DBBackupScheduleData CreateAllowEverytimeSchedule()
		{
			return CreateSimpleSchedule(true);
		}

		/// <summary>
		/// Tworzy harmonogram wyłączający każdorazowe dokonywanie backupu.
		/// </summary>
		/// <returns></returns>
		public static DBBackupScheduleData CreateForbidEverytimeSchedule()
		{
			return CreateSimpleSchedule(false);
		}

		/// <summary>
		/// Uses id -1 and a generated name, and fills every cell with allow through SetAllToValue,
		/// so no change events fire.
		/// </summary>
		private static DBBackupScheduleData CreateSimpleSchedule(bool allow)
		{
			var result = new DBBackupScheduleData(-1);
			result.SetAllToValue(allow);
			return result;
		}

        public static long IntervalToInt64(TimeSpan timeSpan)
        {
            return timeSpan.Ticks;
        }

        public static TimeSpan Int64ToInterval(long val)
        {
            return new TimeSpan(val);
        }

        public override int GetHashCode()
        {
            // The cast keeps only the low 32 bits of the tick count: 15 minutes is 9,000,000,000
            // ticks and gives 410,065,408, while one day is 864,000,000,000 ticks and gives
            // 711,573,504; an empty grid makes the whole product 0.
            return base.GetHashCode()*(int)IntervalToInt64(MinimumIntervalBetweenBackups);
        }

        /// <summary>
        /// Static and writable, so changing it changes IsDefaultProfile for every
        /// DBBackupScheduleData at once.
        /// </summary>
        public static long DefaultId = 1;

        public override bool IsDefaultProfile { get { return ProfileId == DefaultId; } }

        /// <summary>
        /// Metoda generuje głęboką kopię obiektu
        /// </summary>
        /// <returns>Głęboka kopia obiektu</returns>
        public override object Clone()
        {
            var result = new DBBackupScheduleData(_profileId);
            CopyTo(result);
            return result;
        }
    }
}
