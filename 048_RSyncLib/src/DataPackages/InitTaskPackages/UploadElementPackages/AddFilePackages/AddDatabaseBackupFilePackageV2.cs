/*
 * Version 2 of the database backup package appends the uncompressed size as 64 bits, then the
 * server name and database name as strings, after all base fields. Each constructor has a
 * protected twin taking the package type, so V3 can reuse this parsing and writing under its own
 * type code.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.UploadElementPackages.AddFilePackages {
    public class AddDatabaseBackupFilePackageV2 : AddDatabaseBackupFilePackage {
        public long UncompressedSize { get; protected set; }
        public string ServerName { get; protected set; }
        public string DatabaseName { get; protected set; }

        /// <summary>
        /// Delegates to the protected constructor with this version's type. The base reads its
        /// fields first, and the three V2 fields are read only after them.
        /// </summary>
        public AddDatabaseBackupFilePackageV2(RawPackage package) : this(package, PackageTypes.AddDatabaseBackupFilePackageV2) { }

        protected AddDatabaseBackupFilePackageV2(RawPackage package, PackageTypes packageType) : base(package, packageType) {
            UncompressedSize = package.ReadInt64();
            ServerName = package.ReadString();
            DatabaseName = package.ReadString();
        }

        public AddDatabaseBackupFilePackageV2(
            long parentId, string fileName, long fileSize, DateTime lastLocalModificationDate,
            byte attributes, string contentType, byte encryptionType, Int64 backupInfoId, DatabaseBackupType backupType, string backupComment,
            long uncompressedSize, string serverName, string databaseName) :
                base(parentId, fileName, fileSize, lastLocalModificationDate, attributes, contentType, encryptionType, backupInfoId, backupType, backupComment, PackageTypes.AddDatabaseBackupFilePackageV2) {
            UncompressedSize = uncompressedSize;
            ServerName = serverName;
            DatabaseName = databaseName;
        }

        /// <summary>
        /// Used by subclasses to build with their own package type; the public constructor above
        /// fixes the type to V2.
        /// </summary>
        protected AddDatabaseBackupFilePackageV2(
            long parentId, string fileName, long fileSize, DateTime lastLocalModificationDate,
            byte attributes, string contentType, byte encryptionType, Int64 backupInfoId, DatabaseBackupType backupType, string backupComment,
            long uncompressedSize, string serverName, string databaseName, PackageTypes packageType) :
            base(parentId, fileName, fileSize, lastLocalModificationDate, attributes, contentType, encryptionType, backupInfoId, backupType, backupComment, packageType) {
            UncompressedSize = uncompressedSize;
            ServerName = serverName;
            DatabaseName = databaseName;
        }

        internal override RawPackage GetRawPackage() {
            RawPackage rawPackage = base.GetRawPackage();

            // These go after every base field, and the protected raw constructor reads them at
            // that same point, so the order here and there must stay in step.
            rawPackage.WriteInt64(this.UncompressedSize);
            rawPackage.WriteString(this.ServerName);
            rawPackage.WriteString(this.DatabaseName);
            return rawPackage;
        }
    }
}
