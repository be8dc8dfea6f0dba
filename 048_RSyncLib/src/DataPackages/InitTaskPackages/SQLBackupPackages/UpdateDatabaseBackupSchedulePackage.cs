/*
 * Request to set the schedule of a database backup by schedule name. The payload is the schedule
 * name followed by an Int64 backup id, checked against the package type before reading.
 */
namespace RSyncLib.DataPackages.InitTaskPackages.SQLBackupPackages
{
    public class UpdateDatabaseBackupSchedulePackage : DataPackage
    {
        private string _schdeuldeName;
        private long _backupId;

        public UpdateDatabaseBackupSchedulePackage(RawPackage package)
            : base(PackageTypes.UpdateDatabaseBackupSchedulePackage)
        {
            ThrowIfPackageTypeDiffers(package);

            // The name is read before the id, matching the write order in GetRawPackage.
            _schdeuldeName = package.ReadString();
            _backupId = package.ReadInt64();
        }

        public UpdateDatabaseBackupSchedulePackage(long backupId, string scheduleName)
            : base(PackageTypes.UpdateDatabaseBackupSchedulePackage)
        {
            _schdeuldeName = scheduleName;
            _backupId = backupId;
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage result = new RawPackage((ushort)PackageType);

            result.WriteString(_schdeuldeName);
            result.WriteInt64(_backupId);

            return result;
        }

        public string SchdeuldeName
        {
            get { return _schdeuldeName; }
        }

        public long BackupId
        {
            get { return _backupId; }
        }
    }
}
