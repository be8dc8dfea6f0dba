/*
 * Carries transfer progress as three 64-bit values: backup ID, total bytes and transferred bytes.
 * They are written and read in that order after the type header. Subclasses only choose the
 * package type, so both progress kinds share one layout. Nothing here ties transferred bytes to
 * the total.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.TransferProgress
{
    public class ProgressBasePackage : DataPackage
    {
        public long BackupId { get; private set; }
        public long TotalBackupBytes { get; private set; }
        public long TransferredBytes { get; private set; }

        public ProgressBasePackage(PackageTypes packageType, RawPackage package) : base(packageType)
        {
            ThrowIfPackageTypeDiffers(package);

            BackupId = package.ReadInt64();
            TotalBackupBytes = package.ReadInt64();
            TransferredBytes = package.ReadInt64();
        }

        public ProgressBasePackage(PackageTypes packageType, long backupId, long totalBackupBytes, long transferredBytes) : base(packageType)
        {
            BackupId = backupId;
            TotalBackupBytes = totalBackupBytes;
            TransferredBytes = transferredBytes;
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage package = new RawPackage((ushort)PackageType);
            package.WriteInt64(BackupId);
            package.WriteInt64(TotalBackupBytes);
            package.WriteInt64(TransferredBytes);
            return package;
        }
    }
}
