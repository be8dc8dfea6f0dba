/*
 * Turns bytes into lowercase hex, two digits per byte, and picks the larger or smaller of two time
 * spans.
 */
using System;
using System.Text;

namespace Helpers
{
    public static class MathUtils
    {
        public static string ConvertHashTable(byte[] table)
        {
            var hex = new StringBuilder();
            foreach (byte b in table)
                hex.AppendFormat("{0:x2}", b);

            return hex.ToString();
        }

		public static TimeSpan Max(TimeSpan ts1, TimeSpan ts2)
		{
			return ts1 > ts2 ? ts1 : ts2;
		}

		public static TimeSpan Min(TimeSpan ts1, TimeSpan ts2)
		{
			return ts1 < ts2 ? ts1 : ts2;
		}
	}
}
