/*
 * Two download requests that add no fields to DownloadRequestPackage and differ only in their
 * package type.
 */
namespace RSyncLib.DataPackages.InitTaskPackages
{

    public class DownloadFileByPartsPackage:DownloadRequestPackage
    {
        public DownloadFileByPartsPackage(RawPackage package) : base(PackageTypes.DownloadFileByPartsPackage, package) {
        }

        public DownloadFileByPartsPackage(long fileId) : base(PackageTypes.DownloadFileByPartsPackage, fileId) {
        }
    }

    public class DownloadFilePackage : DownloadRequestPackage {

        public DownloadFilePackage(RawPackage package) : this(PackageTypes.DownloadFilePackage, package) { }
        public DownloadFilePackage(long fileId) : this(PackageTypes.DownloadFilePackage, fileId) { }

        /// <summary>
        /// The protected constructors let a subclass reuse DownloadFilePackage with another package
        /// type; the public ones fix the type to DownloadFilePackage.
        /// </summary>
        protected DownloadFilePackage(PackageTypes packageType, RawPackage package) : base(packageType, package) { }
        protected DownloadFilePackage(PackageTypes packageType, long fileId) : base(packageType, fileId) { }
    }
}
