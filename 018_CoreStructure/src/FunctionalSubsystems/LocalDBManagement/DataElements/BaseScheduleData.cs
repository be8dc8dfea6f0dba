/*
 * Holds a weekly on/off grid of 24 hours by 7 days, plus a daily count limit and a minimum
 * interval between backups, as a profile item that the concrete schedule classes extend. The grid
 * is a jagged array indexed [hour][day], with Monday at day 0 and Sunday at day 6. DayOfWeek
 * values are mapped to that index before each access. Each write through an indexer raises
 * OnValueChanged, with the old and new value, before the cell changes. SetAllToValue writes the
 * array directly and raises nothing. CopyTo copies the grid through the indexers, so the target's
 * handlers see each cell.
 */
using System;
using Utils.DateTimeExtensions;

namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements
{
	[Obsolete("Harmonogramy: Klasa tylko do migracji. Nowa klasa harmonogramu w JalraNia.TaskScheduler")]
	[Serializable]
	public abstract class BaseScheduleData: ProfiledItem
	{
	    /// <summary>
	    /// Name given to a schedule built with isDefaultSchedule set; other schedules get a
	    /// generated name instead.
	    /// </summary>
	    public const string DefaultScheduleName = "$defaultSchedule$";

        /// <summary>
        /// Copies all 168 cells into dst through the DayOfWeek indexer, so dst's OnValueChanged
        /// handlers fire once per cell even when the value does not change.
        /// </summary>
        public void CopyScheduleTableTo(BaseScheduleData dst)
        {
            for (int i = 0; i < HoursColumns; ++i)
            {
                var days = Enum.GetValues(typeof(DayOfWeek));
                foreach (DayOfWeek day in days)
                {
                    dst[i, day] = this[i, day];
                }
            }
        }

        /// <summary>
        /// When dst is not a BaseScheduleData, nothing is copied, not even the base fields;
        /// otherwise id, name and named flag go first, then both limits, then the grid.
        /// </summary>
        public override void CopyTo(ProfiledItem dst)
        {
            var schDst = dst as BaseScheduleData;
            if (schDst == null) return;
            base.CopyTo(schDst);
            schDst.MaximumDailyBackupsCount = MaximumDailyBackupsCount;
            schDst.MinimumIntervalBetweenBackups = MinimumIntervalBetweenBackups;
            CopyScheduleTableTo(schDst);
        }

        /// <summary>
        /// Zwraca liczbę godzin w skali dnia.
        /// </summary>
        public int Hours
        {
            get { return HoursColumns; }
        }

        /// <summary>
        /// Zwraca liczbę dni w skali tygodnia.
        /// </summary>
        public int Days
        {
            get { return DaysRows; }
        }

		public int MaximumDailyBackupsCount
		{
			get { return _maximumDailyBackupsCount; }
			set { _maximumDailyBackupsCount = value; }
		}

		public TimeSpan MinimumIntervalBetweenBackups
		{
			get { return _minimumIntervalBetweenBackupsM; }
			set { _minimumIntervalBetweenBackupsM = value; }
		}

		/// <summary>
		/// Shares its field with MinimumIntervalBetweenBackups, so both properties read and write
		/// one value, converted implicitly between TimeSpan and TimeSpanM.
		/// </summary>
		public TimeSpanM MinimumIntervalBetweenBackupsM
		{
			get { return _minimumIntervalBetweenBackupsM; }
			set { _minimumIntervalBetweenBackupsM = value; }
		}

        public const int DaysRows = 7;
        public const int HoursColumns = 24;
        /// <summary>
        /// The outer array has HoursColumns (24) entries, each an array of DaysRows (7) flags, so
        /// cells are addressed [hour][day].
        /// </summary>
        bool[][] _scheduleTable;

        /// <summary>
        /// Stores the given array as it is; the indexers, Clear, GetHashCode and
        /// ScheduleToByteArrayConverter all expect the 24 by 7 shape.
        /// </summary>
        public bool[][] ScheduleTable
		{
			get { return _scheduleTable; }
			set { _scheduleTable = value; }
		}

        /// <summary>
        /// Allocates the 24 by 7 grid, all false, but only when no table exists yet.
        /// </summary>
        private void InitArray()
        {
            if (_scheduleTable != null) return;

            _scheduleTable = new bool[HoursColumns][];
            for (int i = 0; i < HoursColumns; ++i)
            {
                _scheduleTable[i] = new bool[DaysRows];
            }
        }

        int _maximumDailyBackupsCount = 0;

		//nalezy pamietac o tym zeby normowac czas do 24 h, bo inaczej wychodzi na pierwszy z kolejnych dni tygodnia
		TimeSpanM _minimumIntervalBetweenBackupsM = TimeSpan.FromMinutes(15);

        /// <summary>
        /// A non-default schedule is named from the current UTC time, and the base constructor
        /// leaves the named-profile flag false.
        /// </summary>
        public BaseScheduleData(long ID, bool isDefaultSchedule) : base(ID)
        {
            InitArray();
            
            if( !isDefaultSchedule ) RandomizeName();
            else Name = DefaultScheduleName;
        }


		/// <summary>
		/// The base constructor marks the item as a named profile; the interval keeps its 15-minute
		/// default.
		/// </summary>
		public BaseScheduleData(long ID, string scheduleName) : base(ID, scheduleName)
        {
            InitArray();
        }

        /// <summary>
        /// Manipuluje tabelą do której odnosi się ten obiekt, za pomocą dostępu "w indeksatorze",
        /// Hour - godzina z przedziału 0..23, dayOfWeek - enumeratorka typu DayOfWeek
        /// </summary>
        public bool this[int hour, DayOfWeek dayOfWeek]
        {
            get { return this[hour, DayOfWeekToIntIndex(dayOfWeek)]; }
            set { this[hour, DayOfWeekToIntIndex(dayOfWeek)] = value; }
        }

        /// <summary>
        /// Maps DayOfWeek, where Sunday is 0, to a Monday-first index: Monday (1) becomes 0 and
        /// Saturday (6) becomes 5, while Sunday (0) becomes -1 and is moved to 6.
        /// </summary>
        private int DayOfWeekToIntIndex(DayOfWeek dayOfWeek)
        {
            int dow = (int)dayOfWeek - 1; // -1, bo Monday==1, a potrzebuję Monday==0
            if (dow == -1)
                dow = 6;
            return dow;
        }

        /// <summary>
        /// hour must be 0..23 and dayOfWeek 0..6 with Monday at 0; any other value throws
        /// IndexOutOfRangeException from the array access.
        /// </summary>
        public bool this[int hour, int dayOfWeek]
        {
            get { return _scheduleTable[hour][dayOfWeek]; }
            set
            {
                // Handlers run before the store, so during the event the table still holds
                // OldValue; if a handler throws, the cell keeps its old value.
                if (_onValueChanged != null)
                {
                    ValueChangedEventArgs e = new ValueChangedEventArgs();
                    e.Column = hour;
                    e.Row = dayOfWeek;
                    e.OldValue = _scheduleTable[hour][dayOfWeek];
                    e.NewValue = value;
                    _onValueChanged(this, e);
                }

                _scheduleTable[hour][dayOfWeek] = value;
            }
        }

		private event EventHandler<ValueChangedEventArgs> _onValueChanged;

        /// <summary>
        /// Ustawianie indeksatora ([hour,dayOfWeek]) spowoduje wywołanie
        /// zdarzeń podpiętych to OnValueChanged.
        /// </summary>
		public event EventHandler<ValueChangedEventArgs> OnValueChanged
		{
			add { _onValueChanged += value; }
			remove { _onValueChanged -= value; }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Czyści harmonogram
        /// </summary>
        public void Clear()
        {
            // Goes through the indexer, so OnValueChanged fires for each of the 168 cells, unlike
            // SetAllToValue.
            for (int i = 0; i < DaysRows; ++i)
                for (int j = 0; j < HoursColumns; ++j)
                    this[j, i] = false;
        }

        /// <summary>
        /// Ustawia stan komórek harmonogramu określony przez value
        /// </summary>
        /// <param name="value">Nastawa zmienianej komórki harmonogramu</param>
        public void SetAllToValue(bool value)
        {
            // Writes the array directly, so no OnValueChanged handler is called; the loop bounds
            // come from the array itself.
            for (int i = 0; i < _scheduleTable.Length; ++i)
                for (int j = 0; j < _scheduleTable[i].Length; ++j)
                    _scheduleTable[i][j] = value;
        }

        /// <summary>
        /// Sums hour times day index over all set cells, so cells in hour 0 or on Monday (day 0)
        /// add nothing; for example, hours 3 and 5 set on day 2 give 6 + 10 = 16.
        /// </summary>
        public override int GetHashCode()
        {
            // część związana z harmonogramem
            if (this._scheduleTable == null) return 0;

            int weight = 0;
            for (int i = 0; i < HoursColumns; ++i)
            {
                for (int j = 0; j < DaysRows; ++j)
                {
                    if (this[i, j])
                        weight += i * j;
                }
            }

            return weight;
        }

		private void RandomizeName()
		{
			Random rn = new Random();
			// The name depends only on the current UTC time in DateTime.ToBinary form, wrapped in
			// "$sch" and "$".
			Name = string.Format("$sch{0}$", DateTime.UtcNow.ToBinary());
		}
	}
}
