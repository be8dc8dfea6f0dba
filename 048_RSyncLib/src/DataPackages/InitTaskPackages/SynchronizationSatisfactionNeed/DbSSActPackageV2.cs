/*
 * Version 2 backup act package: only the base SSN GUID and backup ID go on the wire, with detailed
 * state fixed at zero and no occurrence ID.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed
{
    public class DbSSActPackageV2 : DbSSActPackage
    {
        public DbSSActPackageV2(RawPackage package) :
            base(PackageTypes.DbSSActPackageV2, package)
        { }

        public DbSSActPackageV2(Guid ssnGuid, long backupId) :
            base(PackageTypes.DbSSActPackageV2, ssnGuid, backupId, 0, null)
        { }
    }
}
