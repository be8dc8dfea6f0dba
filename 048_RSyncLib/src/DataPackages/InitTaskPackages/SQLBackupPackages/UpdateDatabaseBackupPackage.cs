/*
 * Request to change how many backups are kept for one database backup. The payload is a UInt64
 * backup id followed by a UInt32 maximum, read after a type check in the same order they are
 * written.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.SQLBackupPackages
{
    public class UpdateDatabaseBackupPackage : DataPackage
    {
        private const PackageTypes UpdateBackupPackageType = PackageTypes.UpdateDatabaseBackupPackage;
        private ulong _backupId;
        /// <summary>
        /// Both constructors overwrite this value, so the initial 1 is never seen by callers.
        /// </summary>
        private uint _maxAmountOfBackups = 1u;
        public uint MaxAmountOfBackups => _maxAmountOfBackups;
        public ulong BackupId => _backupId;

        public UpdateDatabaseBackupPackage(ulong backupId, uint maxAmountOfBackups) 
            : base(PackageTypes.UpdateDatabaseBackupPackage)
        {
            _backupId = backupId;
            _maxAmountOfBackups = maxAmountOfBackups;
        }

        public UpdateDatabaseBackupPackage(RawPackage package)
            : base(PackageTypes.UpdateDatabaseBackupPackage)
        {
            ThrowIfPackageTypeDiffers(package);

            _backupId = package.ReadUInt64();
            _maxAmountOfBackups = package.ReadUInt32();
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage result = new RawPackage((ushort)PackageType);
            // The unchecked cast to long keeps the 64-bit pattern, so large UInt64 ids are written
            // without loss.
            result.WriteUInt64((long)BackupId);
            result.WriteUInt32(MaxAmountOfBackups);
            return result;
        }
    }
}
