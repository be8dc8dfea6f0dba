/*
 * Holds the checker's polling interval, fixed at one minute (60000 ms).
 */
using System;

namespace Activities
{
    public class LocalActivityPeriodicCheckerOptions<T> where T : IActivity
    {
        public readonly int IntervalMs = (int)TimeSpan.FromMinutes(1).TotalMilliseconds;
    }
}
