/*
 * Writes three values after the file ID: the versioning-suppressed flag, the comment string and
 * the apply-comment flag. It reads them back in the same order.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.UploadElementPackages.OverwriteFilePackages
{
    /// <summary>
    ///  Version 8 of OverwriteFilePackage. Added file versioning flags and comment values. 
    /// </summary>
    public class OverwriteFilePackageV8 : OverwriteFilePackage
    {
        public OverwriteFilePackageV8(RawPackage package) :
            base(PackageTypes.OverwriteFilePackageV8, package) {
            // These assignments replace the defaults the base constructor left in the protected
            // fields.
            isVersioningSuppressed = package.ReadBool();
            comment = package.ReadString();
            isCommentToBeApplied = package.ReadBool();
        }

        public OverwriteFilePackageV8(long fileId, long fileSize, DateTime lastLocalModificationDate,
            byte attributes, string contentType, byte encryptionType, CompressionType compression, bool isVersioningSuppressed, string comment, bool isCommentToBeApplied) :
            base(PackageTypes.OverwriteFilePackageV8, fileId, null, fileSize, lastLocalModificationDate,
                attributes, contentType, null, null, encryptionType, compression, isVersioningSuppressed, comment, isCommentToBeApplied)
        { }

        internal override RawPackage GetRawPackage() {
            RawPackage result = base.GetRawPackage();
            // Same order as the raw constructor: flag, comment, flag. Swapping the two booleans
            // would silently exchange their meanings on the receiving side.
            result.WriteBool(isVersioningSuppressed);
            result.WriteString(comment);
            result.WriteBool(isCommentToBeApplied);
            return result;
        }
    }
}
