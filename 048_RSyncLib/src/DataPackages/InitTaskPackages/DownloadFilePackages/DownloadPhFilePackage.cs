/*
 * DownloadPhFile request that adds no fields of its own; the file id is read and written entirely
 * by DownloadFilePackage.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.DownloadFilePackages
{
    public class DownloadPhFilePackage : DownloadFilePackage
    {
        public DownloadPhFilePackage(RawPackage package)
            : base(PackageTypes.DownloadPhFile, package)
        {
        }

        public DownloadPhFilePackage(long fileId)
            : base(PackageTypes.DownloadPhFile, fileId)
        {
        }
    }
}
