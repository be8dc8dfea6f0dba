/*
 * Version 2 file act package: only the base SSN GUID and file ID are sent, with detailed state
 * zero and no occurrence ID.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed
{
    public class FilesSSActPackageV2 : FilesSSActPackage
    {
        public FilesSSActPackageV2(RawPackage package) :
            base(PackageTypes.FilesSSActPackageV2, package)
        { }

        public FilesSSActPackageV2(Guid ssnGuid, long fileId) :
            base(PackageTypes.FilesSSActPackageV2,ssnGuid, fileId, 0, null)
        { }
    }
}
