/*
 * Progress report for a file backup, with the same three 64-bit values as ProgressBasePackage;
 * only its package type distinguishes it from the database variant.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.TransferProgress
{
    public class FilesProgressPackage : ProgressBasePackage
    {
        public FilesProgressPackage(RawPackage package) : 
            base(PackageTypes.FilesProgressPackage, package)
        { }

        public FilesProgressPackage(long backupId, long totalBackupBytes, long transferredBytes) :
            base(PackageTypes.FilesProgressPackage, backupId, totalBackupBytes, transferredBytes)
        { }
    }
}
