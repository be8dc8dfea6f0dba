/*
 * DownloadTbFile request that adds no fields of its own; the file id is read and written entirely
 * by DownloadFilePackage.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.DownloadFilePackages
{
    public class DownloadTbFilePackage : DownloadFilePackage
    {
        public DownloadTbFilePackage(RawPackage package)
            : base(PackageTypes.DownloadTbFile, package)
        {
        }

        public DownloadTbFilePackage(long fileId)
            : base(PackageTypes.DownloadTbFile, fileId)
        {
        }
    }
}
