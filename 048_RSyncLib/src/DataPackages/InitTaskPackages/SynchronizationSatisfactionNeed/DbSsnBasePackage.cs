/*
 * Base for database SSN packages. After the GUID from GuidSSNPackage it writes an optional backup
 * ID as a presence flag, followed by the 64-bit value only when present. DetailedState and
 * OccurrenceId are stored here, but only subclasses put them on the wire.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed {
    public abstract class DbSsnBasePackage : GuidSSNPackage {
        public long? BackupId { get; private set; }
        public bool BackupIdIncluded { get; private set; }
        public DetailedBackupState DetailedState { get; protected set; }
        public Guid? OccurrenceId { get; protected set; }

        public DbSsnBasePackage(PackageTypes packageType, RawPackage package) : base(packageType, package) {
            BackupIdIncluded = package.ReadBool();
            // The flag decides whether a 64-bit backup ID follows. When it is false, the next
            // subclass field starts right after the flag.
            if (BackupIdIncluded) {
                BackupId = package.ReadInt64();
            } else {
                BackupId = null;
            }
        }

        public DbSsnBasePackage(PackageTypes packageType, Guid ssnGuid, long? backupId, byte detailedState, Guid? occurrenceId = null)
            : base(packageType, ssnGuid) {
            // The flag is derived from the value, so for field-built packages it always matches
            // BackupId.HasValue.
            BackupIdIncluded = backupId.HasValue;
            BackupId = backupId;
            DetailedState = (DetailedBackupState)detailedState;
            OccurrenceId = occurrenceId;
        }

        internal override RawPackage GetRawPackage() {
            RawPackage package = base.GetRawPackage();

            package.WriteBool(BackupIdIncluded);
            if (BackupId.HasValue)
                package.WriteUInt64(BackupId.Value);

            return package;
        }
    }
}
