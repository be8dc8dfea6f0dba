/*
 * Version 4 overwrite package takes no name, local path or status and passes null for all three.
 * Compression stays off, and the caller chooses the encryption type.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.UploadElementPackages.OverwriteFilePackages
{
    public class OverwriteFilePackageV4 : OverwriteFilePackage
    {
        public OverwriteFilePackageV4(RawPackage package) :
            base(PackageTypes.OverwriteFilePackageV4, package)
        { }

        public OverwriteFilePackageV4(long fileId, long fileSize, DateTime lastLocalModificationDate,
            byte attributes, string contentType, byte encryptionType) :
            base(PackageTypes.OverwriteFilePackageV4, fileId, null, fileSize, lastLocalModificationDate,
                attributes, contentType, null, null, encryptionType, CompressionType.Uncompressed, false, "", false)
        { }
    }
}
