/*
 * Version 4 file act package appends the detailed state byte and then the occurrence GUID as a
 * byte array, read back in that order after the base fields. The field constructor requires a
 * Guid, so OccurrenceId.Value in GetRawPackage has a value for packages built that way.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed
{
    public class FilesSSActPackageV4 : FilesSSActPackage
    {
        public FilesSSActPackageV4(RawPackage package) :
            base(PackageTypes.FilesSSActPackageV4, package) {
            DetailedState = (DetailedBackupState)package.ReadByte();
            OccurrenceId = new Guid(package.ReadBytesArray());
        }

        public FilesSSActPackageV4(Guid ssnGuid, long fileId, byte detailedState, Guid occurrenceId) :
            base(PackageTypes.FilesSSActPackageV4, ssnGuid, fileId, detailedState, occurrenceId) { }

        internal override RawPackage GetRawPackage() {
            var package = base.GetRawPackage();
            package.WriteByte((Byte)DetailedState);
            package.WriteBytesArray(OccurrenceId.Value.ToByteArray());
            return package;
        }
    }
}
