/*
 * Version 3 backup act package appends the detailed backup state as one byte after the base
 * fields. The raw constructor reads that byte only after the base has consumed the GUID and backup
 * ID, which matches the write order in GetRawPackage.
 */
using System;


namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed
{
    public class DbSSActPackageV3 : DbSSActPackage
    {
        public DbSSActPackageV3(RawPackage package) :
            base(PackageTypes.DbSSActPackageV3, package)
        {
            DetailedState = (DetailedBackupState) package.ReadByte();
        }

        public DbSSActPackageV3(Guid ssnGuid, long backupId, byte detailedState) :
            base(PackageTypes.DbSSActPackageV3, ssnGuid, backupId, detailedState, null)
        { }

        internal override RawPackage GetRawPackage()
        {
            var package = base.GetRawPackage();
            package.WriteByte((Byte) DetailedState);
            return package;
        }
    }
}
