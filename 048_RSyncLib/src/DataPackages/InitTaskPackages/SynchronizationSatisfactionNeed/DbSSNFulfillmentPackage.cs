/*
 * Reports an SSN outcome and log size, with an optional backup ID. After the base GUID and
 * backup-ID fields it writes the log size as 64 bits and then the outcome as one byte. The raw
 * constructor reads them in that order, so the two must change together. Detailed state and
 * occurrence ID are not sent.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed {
    public class DbSSNFulfillmentPackage : DbSsnBasePackage {
        public ulong LogSize { get; private set; }
        public SSNOutcome Outcome { get; private set; }

        public DbSSNFulfillmentPackage(RawPackage package) :
            base(PackageTypes.DbSSNFulfillmentPackage, package) {
            LogSize = package.ReadUInt64();
            Outcome = (SSNOutcome)package.ReadByte();
        }

        public DbSSNFulfillmentPackage(Guid ssnGuid, long backupId, SSNOutcome outcome, ulong logFileSize) :
            base(PackageTypes.DbSSNFulfillmentPackage, ssnGuid, backupId, 0, null) {
            LogSize = logFileSize;
            Outcome = outcome;
        }

        /// <summary>
        /// Variant without a backup ID, so the base writes a false flag and skips the ID. Log size
        /// comes before outcome here, the reverse of the overload above.
        /// </summary>
        public DbSSNFulfillmentPackage(Guid ssnGuid, ulong logFileSize, SSNOutcome outcome) :
            base(PackageTypes.DbSSNFulfillmentPackage, ssnGuid, null, 0, null) {
            LogSize = logFileSize;
            Outcome = outcome;
        }

        internal override RawPackage GetRawPackage() {
            RawPackage package = base.GetRawPackage();

            package.WriteUInt64((long)LogSize);
            package.WriteByte((Byte)Outcome);
            return package;
        }
    }
}
