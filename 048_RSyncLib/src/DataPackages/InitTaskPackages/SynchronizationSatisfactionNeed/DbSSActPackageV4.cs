/*
 * Version 4 backup act package appends the detailed state byte and then the occurrence GUID as a
 * byte array, and reads them back in that order after the base fields. Its field constructor takes
 * a non-nullable Guid, so OccurrenceId.Value in GetRawPackage has a value for packages built that
 * way.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed
{
    public class DbSSActPackageV4 : DbSSActPackage
    {
        public DbSSActPackageV4(RawPackage package) :
            base(PackageTypes.DbSSActPackageV4, package) {
            DetailedState = (DetailedBackupState)package.ReadByte();
            OccurrenceId = new Guid(package.ReadBytesArray());
        }

        public DbSSActPackageV4(Guid ssnGuid, long backupId, byte detailedState, Guid occurrenceId) :
            base(PackageTypes.DbSSActPackageV4, ssnGuid, backupId, detailedState, occurrenceId) { }

        internal override RawPackage GetRawPackage() {
            var package = base.GetRawPackage();
            package.WriteByte((Byte)DetailedState);
            package.WriteBytesArray(OccurrenceId.Value.ToByteArray());
            return package;
        }
    }
}
