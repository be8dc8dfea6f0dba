/*
 * Abstract step between DbSsnBasePackage and the numbered backup act packages. Both constructors
 * forward unchanged, so each version decides alone which extra fields it reads and writes.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed
{
    public abstract class DbSSActPackage : DbSsnBasePackage
    {
        public DbSSActPackage(PackageTypes packageType, RawPackage package) : base(packageType, package) { }

        public DbSSActPackage(PackageTypes packageType, Guid ssnGuid, long backupId, byte detailedState, Guid? occurrenceId = null)
            : base(packageType, ssnGuid, backupId, detailedState, occurrenceId) { }
    }
}
