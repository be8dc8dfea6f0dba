/*
 * Request to set the schedule of a database backup by schedule Guid. The Guid travels as a string,
 * followed by an Int64 backup id.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.SQLBackupPackages
{
    public class UpdateDatabaseBackupSchedulePackageV2 : DataPackage
    {
        private Guid _schdeuldeGuid;
        private long _backupId;

        public UpdateDatabaseBackupSchedulePackageV2(RawPackage package)
            : base(PackageTypes.UpdateDatabaseBackupSchedulePackageV2)
        {
            ThrowIfPackageTypeDiffers(package);

            Guid tmp;
            // An unparsable string leaves the Guid as Guid.Empty, but the string is still
            // consumed, so the backup id after it is read from the right place.
            if (Guid.TryParse(package.ReadString(), out tmp)) _schdeuldeGuid = tmp;
            _backupId = package.ReadInt64();
        }

        public UpdateDatabaseBackupSchedulePackageV2(long backupId, Guid scheduleGuid)
            : base(PackageTypes.UpdateDatabaseBackupSchedulePackageV2)
        {
            _schdeuldeGuid = scheduleGuid;
            _backupId = backupId;
        }

        internal override RawPackage GetRawPackage()
        {
            RawPackage result = new RawPackage((ushort)PackageType);

            // Guid.ToString gives the default hyphenated form, which Guid.TryParse in the reading
            // constructor accepts.
            result.WriteString(_schdeuldeGuid.ToString());
            result.WriteInt64(_backupId);

            return result;
        }

        public Guid SchdeuldeGuid
        {
            get { return _schdeuldeGuid; }
        }

        public long BackupId
        {
            get { return _backupId; }
        }
    }
}
