/*
 * Base for directory upload requests. It adds no fields and passes compression value 0 to
 * UploadRequestPackage, which writes a compression byte only for the V6 file types.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages
{
    public abstract class UploadDirectoryPackage : UploadRequestPackage
    {
        public UploadDirectoryPackage(PackageTypes type, RawPackage package) : base(type, package)
        {
        }

        public UploadDirectoryPackage(PackageTypes type, string fileName, DateTime lastLocalModificationDate, byte attributes, string localPath, string status, byte encryptionType)
            : base(type, fileName, lastLocalModificationDate, attributes, localPath, status, encryptionType, 0)
        {
        }
    }
}
