/*
 * Base for file SSN packages. After the GUID from GuidSSNPackage it writes an optional file ID as
 * a presence flag, followed by the 64-bit ID only when present. DetailedState and OccurrenceId are
 * stored here but written only by subclasses, which append their fields after the file ID.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed {
    public abstract class FilesSSNBasePackage : GuidSSNPackage {
        public long? FileId { get; private set; }
        public bool FileIdIncluded { get; private set; }
        public DetailedBackupState DetailedState { get; protected set; }
        public Guid? OccurrenceId { get; protected set; }

        public FilesSSNBasePackage(PackageTypes packageType, RawPackage package) : base(packageType, package) {
            FileIdIncluded = package.ReadBool();
            // When the flag is false nothing more is read here, so the next subclass field begins
            // directly after the flag.
            if (FileIdIncluded) {
                FileId = package.ReadInt64();
            } else {
                FileId = null;
            }
        }

        public FilesSSNBasePackage(PackageTypes packageType, Guid ssnGuid, long? fileId, byte detailedState, Guid? occurrenceId = null)
            : base(packageType, ssnGuid) {
            FileIdIncluded = fileId.HasValue;
            FileId = fileId;
            DetailedState = (DetailedBackupState)detailedState;
            OccurrenceId = occurrenceId;
        }

        internal override RawPackage GetRawPackage() {
            RawPackage package = base.GetRawPackage();

            package.WriteBool(FileId.HasValue);
            if(FileId.HasValue)
                package.WriteInt64(FileId.Value);

            return package;
        }
    }
}
