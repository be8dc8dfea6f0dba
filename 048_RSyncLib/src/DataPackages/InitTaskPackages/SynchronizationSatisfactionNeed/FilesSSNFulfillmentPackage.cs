/*
 * Reports an SSN outcome for files, with an optional file ID. After the base fields it writes the
 * log size as 64 bits, the outcome as one byte and the occurrence GUID as a byte array, and the
 * raw constructor reads them in that order. The field constructors cover the combinations of file
 * ID present or absent and occurrence ID given or not.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed {
    public class FilesSSNFulfillmentPackage : FilesSSNBasePackage {
        public ulong LogSize { get; private set; }
        public SSNOutcome Outcome { get; private set; }

        public FilesSSNFulfillmentPackage(RawPackage package) :
            base(PackageTypes.FilesSsnFulfillmentPackage, package) {
            LogSize = package.ReadUInt64();
            Outcome = (SSNOutcome)package.ReadByte();
            // After reading, OccurrenceId is always non-null, even when the sender had none,
            // because the writer substitutes the default GUID for null.
            OccurrenceId = new Guid(package.ReadBytesArray());
        }

        /// <summary>
        /// This overload and the next leave OccurrenceId null, so GetRawPackage writes an empty
        /// GUID for them.
        /// </summary>
        public FilesSSNFulfillmentPackage(Guid ssnGuid, long fileId, SSNOutcome outcome, ulong logSize) :
            base(PackageTypes.FilesSsnFulfillmentPackage, ssnGuid, fileId, 0, null) {
            LogSize = logSize;
            Outcome = outcome;
        }

        /// <summary>
        /// When called with three arguments, C# picks this overload over the next one because it
        /// needs no omitted optional parameter. The next overload is chosen only when an occurrence
        /// ID is passed.
        /// </summary>
        public FilesSSNFulfillmentPackage(Guid ssnGuid, ulong logSize, SSNOutcome outcome) :
            base(PackageTypes.FilesSsnFulfillmentPackage, ssnGuid, null, 0, null) {
            LogSize = logSize;
            Outcome = outcome;
        }

        public FilesSSNFulfillmentPackage(Guid ssnGuid, ulong logSize, SSNOutcome outcome, Guid? occurrenceId = null) :
            base(PackageTypes.FilesSsnFulfillmentPackage, ssnGuid, null, 0, occurrenceId) {
            LogSize = logSize;
            Outcome = outcome;
        }

        /// <summary>
        /// Fills both file ID and occurrence ID. Log size comes before outcome here, the reverse of
        /// the first field constructor.
        /// </summary>
        public FilesSSNFulfillmentPackage(Guid ssnGuid, long fileId, ulong logSize, SSNOutcome outcome, Guid? occurrenceId = null) :
            base(PackageTypes.FilesSsnFulfillmentPackage, ssnGuid, fileId, 0, occurrenceId) {
            LogSize = logSize;
            Outcome = outcome;
        }

        internal override RawPackage GetRawPackage() {
            RawPackage package = base.GetRawPackage();

            package.WriteUInt64((long)LogSize);
            package.WriteByte((Byte)Outcome);
            package.WriteBytesArray(OccurrenceId.GetValueOrDefault().ToByteArray());
            return package;
        }
    }
}
