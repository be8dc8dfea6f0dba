/*
 * Version 2 overwrite package sets file ID, name, size, modification date, attributes, content
 * type, local path and status, with encryption type 0 and no compression.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.UploadElementPackages.OverwriteFilePackages
{
    public class OverwriteFilePackageV2 : OverwriteFilePackage
    {
        public OverwriteFilePackageV2(RawPackage package) :
            base(PackageTypes.OverwriteFilePackageV2, package)
        { }

        public OverwriteFilePackageV2(long fileId, string fileName, long fileSize, DateTime lastLocalModificationDate,
            byte attributes, string contentType, string localPath, string status) :
            base(PackageTypes.OverwriteFilePackageV2, fileId, fileName, fileSize, lastLocalModificationDate,
                attributes, contentType, localPath, status, 0, CompressionType.Uncompressed, false, "", false)
        { }
    }
}
