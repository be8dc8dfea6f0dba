/*
 * Flattens a schedule grid to 168 bytes (1 for a set cell, 0 for a clear one) and back, in
 * hour-major order: hour j and day i sit at index i + 7 * j.
 */
using System;

namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements
{
	public static class ScheduleToByteArrayConverter
	{
		public static byte[] ToArray(BaseScheduleData schedule)
		{
			byte[] tab = new byte[BaseScheduleData.DaysRows * BaseScheduleData.HoursColumns];
			for (int i = 0; i < BaseScheduleData.DaysRows; ++i)
				for (int j = 0; j < BaseScheduleData.HoursColumns; ++j)
					tab[i + BaseScheduleData.DaysRows * j] = (schedule[j, i]) ? (byte)1 : (byte)0;
			return tab;
		}

		public static void FromArray(byte[] array, BaseScheduleData schedule)
		{
			// A null array throws NullReferenceException here; a non-empty array shorter than 168
			// bytes throws IndexOutOfRangeException inside the loop.
			if (array.Length == 0)
				throw new ArgumentException("array empty");
			for (int i = 0; i < BaseScheduleData.DaysRows; ++i)
				for (int j = 0; j < BaseScheduleData.HoursColumns; ++j)
					schedule[j, i] = (array[i + BaseScheduleData.DaysRows * j] == 1) ? true : false;
		}
	}
}
