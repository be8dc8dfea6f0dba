/*
 * Progress report for a database backup, sharing the backup ID, total bytes and transferred bytes
 * layout of ProgressBasePackage under its own package type.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.TransferProgress
{
    public class DbsProgressPackage : ProgressBasePackage
    {
        public DbsProgressPackage(RawPackage package) : base(PackageTypes.DbsProgressPackage, package)
        { }

        public DbsProgressPackage(long backupId, long totalBackupBytes, long transferredBytes)
            : base(PackageTypes.DbsProgressPackage, backupId, totalBackupBytes, transferredBytes)
        { }
    }
}
