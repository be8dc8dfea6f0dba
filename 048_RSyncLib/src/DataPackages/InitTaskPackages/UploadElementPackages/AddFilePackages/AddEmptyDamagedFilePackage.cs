/*
 * Adds an empty damaged file under a parent, using the AddFilePackageV4 layout. The builder fixes
 * size 0, attributes 0, an empty content type and DateTime.Now as the modification time.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.UploadElementPackages.AddFilePackages
{
    public class AddEmptyDamagedFilePackage : AddFilePackageV4
    {
        public AddEmptyDamagedFilePackage(long parentId, string name, byte encryptionType) :
            base(PackageTypes.AddEmptyDamagedFilePackage, parentId, name, 0, DateTime.Now, 0, string.Empty, encryptionType)
        { }

        public AddEmptyDamagedFilePackage(RawPackage package) :
            base(PackageTypes.AddEmptyDamagedFilePackage, package)
        { }
    }
}
