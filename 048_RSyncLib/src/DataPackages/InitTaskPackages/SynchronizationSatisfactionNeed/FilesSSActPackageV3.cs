/*
 * Version 3 file act package appends the detailed backup state as one byte after the base GUID and
 * file ID. The raw constructor reads it back from that same position once the base has finished
 * reading.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed
{
    public class FilesSSActPackageV3 : FilesSSActPackage
    {
        public FilesSSActPackageV3(RawPackage package) :
            base(PackageTypes.FilesSSActPackageV3, package)
        {
            DetailedState = (DetailedBackupState) package.ReadByte();
        }

        public FilesSSActPackageV3(Guid ssnGuid, long fileId, byte detailedState) :
            base(PackageTypes.FilesSSActPackageV3, ssnGuid, fileId, detailedState, null)
        { }

        internal override RawPackage GetRawPackage()
        {
            var package = base.GetRawPackage();
            package.WriteByte((Byte) DetailedState);
            return package;
        }
    }
}
