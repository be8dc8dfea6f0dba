/*
 * Version 3 overwrite package is like version 2, but the caller supplies the encryption type.
 * Compression stays off, and the versioning and comment values keep their defaults.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.UploadElementPackages.OverwriteFilePackages
{
    public class OverwriteFilePackageV3 : OverwriteFilePackage
    {
        public OverwriteFilePackageV3(RawPackage package) :
            base(PackageTypes.OverwriteFilePackageV3, package)
        { }

        public OverwriteFilePackageV3(long fileId, string fileName, long fileSize, DateTime lastLocalModificationDate,
            byte attributes, string contentType, string localPath, string status, byte encryptionType) :
            base(PackageTypes.OverwriteFilePackageV3, fileId, fileName, fileSize, lastLocalModificationDate,
                attributes, contentType, localPath, status, encryptionType, CompressionType.Uncompressed, false, "", false)
        { }
    }
}
