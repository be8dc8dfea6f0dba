/*
 * Abstract base for download requests; it only forwards the package type and the file id or raw
 * package to SingleFileOperationPackage.
 */
namespace RSyncLib.DataPackages.InitTaskPackages
{

    public abstract class DownloadRequestPackage : SingleFileOperationPackage
    {
        public DownloadRequestPackage(PackageTypes type, RawPackage package)
            : base(type, package) { }

        public DownloadRequestPackage(PackageTypes type, long fileId): base (type, fileId) {}
    }
}
