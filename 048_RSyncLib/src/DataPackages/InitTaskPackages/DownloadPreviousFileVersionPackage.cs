/*
 * A download request for one earlier version of a file, sending the base file fields followed by
 * an Int64 version id. The public constructors fix the package type and chain to protected ones,
 * which subclasses can call with their own type.
 */
using RSyncLib.Exceptions;

namespace RSyncLib.DataPackages.InitTaskPackages {

    public class DownloadPreviousFileVersionPackage : DownloadRequestPackage {

        private long _fileVersionId;
        public long FileVersionId { get { return _fileVersionId; } }

        public DownloadPreviousFileVersionPackage(RawPackage package)
            : this(PackageTypes.DownloadPreviousFileVersionPackage, package) {}

        public DownloadPreviousFileVersionPackage(long fileId, long fileVersionId)
            : this(PackageTypes.DownloadPreviousFileVersionPackage, fileId, fileVersionId) {}

        protected DownloadPreviousFileVersionPackage(PackageTypes packageType, RawPackage package):base(packageType, package) {
            // Read after the base constructor's fields, mirroring GetRawPackage, which appends
            // FileVersionId to the base output.
            _fileVersionId = package.ReadInt64();
        }

        protected DownloadPreviousFileVersionPackage(PackageTypes packageType, long fileId, long fileVersionId):base(packageType, fileId) {
            _fileVersionId = fileVersionId;
        }

        internal override RawPackage GetRawPackage() {
            RawPackage rawPackage = base.GetRawPackage();
            rawPackage.WriteInt64(FileVersionId);

            return rawPackage;
        }

    }
}
