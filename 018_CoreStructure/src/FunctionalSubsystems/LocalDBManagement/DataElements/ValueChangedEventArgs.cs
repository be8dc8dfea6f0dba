/*
 * Describes a single schedule cell change: the row (day) and column (hour), with the value before
 * and after.
 */
using System;

namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements
{
    public class ValueChangedEventArgs : EventArgs
	{
		private bool _oldValue;
		private bool _newValue;
		private int _row;
		private int _column;


		public bool OldValue
		{
			get { return _oldValue; }
			set { _oldValue = value; }
		}

		public bool NewValue
		{
			get { return _newValue; }
			set { _newValue = value; }
		}

		/// <summary>
		/// Filled by BaseScheduleData with the day index, Monday being 0, while Column holds the
		/// hour.
		/// </summary>
		public int Row
		{
			get { return _row; }
			set { _row = value; }
		}

		public int Column
		{
			get { return _column; }
			set { _column = value; }
		}
	}
}
