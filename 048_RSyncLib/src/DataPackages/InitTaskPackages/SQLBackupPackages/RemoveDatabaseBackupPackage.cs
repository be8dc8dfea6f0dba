/*
 * Request to remove the database backup with the given id. The whole payload is one UInt64 backup
 * id, read after a type check and written back the same way.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.SQLBackupPackages
{
    public class RemoveDatabaseBackupPackage : DataPackage
    {
        private const PackageTypes DatabaseBackupRemovePackageType = PackageTypes.RemoveDatabaseBackupPackage;
        private ulong _backupId;
        public ulong BackupId => _backupId;

        public RemoveDatabaseBackupPackage(ulong backupId) 
            : base(PackageTypes.RemoveDatabaseBackupPackage)
        {
            _backupId = backupId;
        }

        public RemoveDatabaseBackupPackage(RawPackage package)
            : base(PackageTypes.RemoveDatabaseBackupPackage)
        {
            ThrowIfPackageTypeDiffers(package);

            _backupId = package.ReadUInt64();
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage result = new RawPackage((ushort)PackageType);
            // The unchecked cast to long keeps the 64-bit pattern, so ids above long.MaxValue pass
            // as negative longs.
            result.WriteUInt64((long)BackupId);
            return result;
        }
    }
}
