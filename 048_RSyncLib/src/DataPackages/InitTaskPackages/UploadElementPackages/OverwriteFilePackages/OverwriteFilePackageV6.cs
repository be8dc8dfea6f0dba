using System;

namespace RSyncLib.DataPackages.InitTaskPackages.UploadElementPackages.OverwriteFilePackages
{
    /// <summary>
    /// This class carries the PackageTypes.OverwriteFilePackageV6 type code on the wire, both when
    /// reading and when writing.
    /// </summary>
    public class OverwriteFilePackageV6 : OverwriteFilePackage
    {
        public OverwriteFilePackageV6(RawPackage package) :
            base(PackageTypes.OverwriteFilePackageV6, package)
        { }

        /// <summary>
        /// Same as version 4 but with the compression type supplied by the caller.
        /// </summary>
        public OverwriteFilePackageV6(long fileId, long fileSize, DateTime lastLocalModificationDate,
            byte attributes, string contentType, byte encryptionType, CompressionType compression) :
            base(PackageTypes.OverwriteFilePackageV6, fileId, null, fileSize, lastLocalModificationDate,
                attributes, contentType, null, null, encryptionType, compression, false, "", false)
        { }
    }
}
