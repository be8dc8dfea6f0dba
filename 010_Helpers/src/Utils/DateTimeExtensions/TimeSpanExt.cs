/*
 * Time-span formatting extensions plus TimeSpanM, a serializable, changeable wrapper around one
 * TimeSpan. The wrapper converts implicitly to and from TimeSpan and passes arithmetic and total
 * properties to the wrapped value. Its day, hour, minute, second and millisecond setters each
 * rebuild the TimeSpan from the other current parts, and they ignore values out of range.
 */
using System;

namespace Utils.DateTimeExtensions
{
	public static class TimeSpanExt
	{
		/// <summary>
		/// Friendly ToString formater
		/// </summary>
		/// <param name="timeSpan">Time Span for string format</param>
		/// <param name="formatString">Example 00:00:00 for HH:mm:ss</param>
		/// <returns>String formated as formatString</returns>
		public static string ToString(this TimeSpan timeSpan, string formatString)
		{
			// The span's ticks are treated as a date counted from 1 January of year 1, so a format
			// like HH:mm:ss works for spans under a day: 1:02:03 gives 01:02:03. A span of a day
			// or more appears as a day of the month, and a negative span throws.
			return string.Format(new DateTime(timeSpan.Ticks).ToString(formatString), Array.Empty<object>());
		}

		/// <summary>
		/// Short format ToString: 00:00
		/// </summary>
		public static string ToSmallFormat(this TimeSpan timeSpan)
		{
			// Hours are total hours cut to a whole number, so 1 day, 2 hours and 5 minutes gives
			// 26:05. Minutes stay in the range 0 to 59.
			return string.Format("{0:00}:{1:00}", (int)timeSpan.TotalHours, timeSpan.Minutes);
		}
	}

	/// <summary>
	/// This class allows Timespan serialization due non-existing setters at Timespan class.
	/// </summary>
	[Serializable]
	public class TimeSpanM
	{
		/// <summary>
		/// All state is this one TimeSpan; each setter replaces it with a new value.
		/// </summary>
		private TimeSpan _delegate;

		public static implicit operator TimeSpan(TimeSpanM timeSpanM)
		{
			// A null wrapper throws NullReferenceException here.
			return timeSpanM._delegate;
		}

		public static implicit operator TimeSpanM(TimeSpan timeSpanM)
		{
			return new TimeSpanM(timeSpanM);
		}

		public TimeSpanM(TimeSpan @delegate)
		{
			_delegate = @delegate;
		}

		public TimeSpan Add(TimeSpan ts)
		{
			return _delegate.Add(ts);
		}

		public int CompareTo(object value)
		{
			// TimeSpan.CompareTo(object) accepts only null or a boxed TimeSpan, so passing a
			// TimeSpanM throws ArgumentException.
			return _delegate.CompareTo(value);
		}

		public int CompareTo(TimeSpan value)
		{
			return _delegate.CompareTo(value);
		}

		public TimeSpan Duration()
		{
			return _delegate.Duration();
		}

		public bool Equals(TimeSpan obj)
		{
			return _delegate.Equals(obj);
		}

		public TimeSpan Negate()
		{
			return _delegate.Negate();
		}

		public TimeSpan Subtract(TimeSpan ts)
		{
			return _delegate.Subtract(ts);
		}

		public long Ticks
		{
			get
			{
				return _delegate.Ticks;
			}
		}

		public int Days
		{
			get
			{
				return _delegate.Days;
			}
			set
			{
                // A negative value is ignored without error. For example, 1.02:03:04 with Days set
                // to 3 becomes 3.02:03:04.
                if (value < 0)
                    return;
                // Rebuilding from the parts keeps only whole milliseconds and drops smaller ticks.
                // Every setter does this.
                _delegate = new TimeSpan(value, Hours, Minutes, Seconds, Milliseconds);
			}
		}

		public int Hours
		{
			get
			{
				return _delegate.Hours;
			}
			set
			{
				// Values outside 0 to 23 are ignored, so 24 leaves the span unchanged and does not
				// carry into Days.
				if (value < 0 || value > 23)
					return;
				_delegate = new TimeSpan(Days, value, Minutes, Seconds, Milliseconds);
			}
		}

		public int Milliseconds
		{
			get
			{
				return _delegate.Milliseconds;
			}
			set
			{
				// Values outside 0 to 999 are ignored and never carry into Seconds.
				if (value < 0 || value > 999)
					return;
				_delegate = new TimeSpan(Days, Hours, Minutes, Seconds, value);
			}
		}

		public int Minutes
		{
			get
			{
				return _delegate.Minutes;
			}
			set
			{
				// Values outside 0 to 59 are ignored and never carry into Hours.
				if (value < 0 || value > 59)
					return;
				_delegate = new TimeSpan(Days, Hours, value, Seconds, Milliseconds);
			}
		}

		public int Seconds
		{
			get
			{
				return _delegate.Seconds;
			}
			set
			{
				// Values outside 0 to 59 are ignored and never carry into Minutes.
				if (value < 0 || value > 59)
					return;
				_delegate = new TimeSpan(Days, Hours, Minutes, value, Milliseconds);
			}
		}

		public double TotalDays
		{
			get
			{
				return _delegate.TotalDays;
			}
		}

		public double TotalHours
		{
			get
			{
				return _delegate.TotalHours;
			}
		}

		public double TotalMilliseconds
		{
			get
			{
				return _delegate.TotalMilliseconds;
			}
		}

		public double TotalMinutes
		{
			get
			{
				return _delegate.TotalMinutes;
			}
		}

		public double TotalSeconds
		{
			get
			{
				return _delegate.TotalSeconds;
			}
		}
	}
}
