/*
 * Fixes the number of concurrent backup and two-way synchronization sessions at construction.
 */
using System;

namespace FileBackup
{
    public class SessionCountDeterminer
    {
       public readonly int BackupSessionCount;
       public readonly int TwoWaySynchSessionsCount;

        public SessionCountDeterminer(int? backupSessionCount = null, int twoWaySynchSessionsCount = 1)
        {
            // Default is half the processor count, at least 2: 8 cores give 4, 2 cores give 2.
            BackupSessionCount = backupSessionCount ?? Math.Max(2, Environment.ProcessorCount / 2);
            TwoWaySynchSessionsCount = twoWaySynchSessionsCount;
        }
    }
}
