/*
 * Asks for one stored version of a file to be removed, sending the base file fields followed by an
 * Int64 version id.
 */
using RSyncLib.Exceptions;

namespace RSyncLib.DataPackages.InitTaskPackages {
    public class DeletePreviousFileVersionPackage : SingleFileOperationPackage {

        private long _versionId;

        public DeletePreviousFileVersionPackage(RawPackage package) : base(PackageTypes.DeletePreviousFileVersionPackage, package) {
            ThrowIfPackageTypeDiffers(package);
            // Read after the base fields, the same position where GetRawPackage appends it.
            _versionId = package.ReadInt64();
        }

        public DeletePreviousFileVersionPackage(long fileId, long versionId) : base(PackageTypes.DeletePreviousFileVersionPackage, fileId) {
            _versionId = versionId;
        }

        public long VersionId { get { return _versionId; } }

        internal override RawPackage GetRawPackage() {
            RawPackage package = base.GetRawPackage();
            package.WriteInt64(_versionId);
            return package;

        }

    }
}
