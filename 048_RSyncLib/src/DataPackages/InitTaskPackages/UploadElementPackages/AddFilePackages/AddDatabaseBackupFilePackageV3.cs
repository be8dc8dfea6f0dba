/*
 * Version 3 of the database backup package appends a 12-byte encryption nonce after all V2 fields.
 * The nonce is copied on the way in and on every read of Nonce, so callers never share the
 * internal array.
 */
using System;

namespace RSyncLib.DataPackages.InitTaskPackages.UploadElementPackages.AddFilePackages {
    public class AddDatabaseBackupFilePackageV3 : AddDatabaseBackupFilePackageV2 {
        private readonly byte[] _nonce;

        public AddDatabaseBackupFilePackageV3(RawPackage package) : base(package, PackageTypes.AddDatabaseBackupFilePackageV3) {
            // Reads exactly 12 bytes, the count that GetRawPackage writes with WriteBytes after
            // the V2 fields.
            _nonce = package.ReadBytes(12);
        }

        public AddDatabaseBackupFilePackageV3(
            long parentId, string fileName, long fileSize, DateTime lastLocalModificationDate,
            byte attributes, string contentType, byte encryptionType, Int64 backupInfoId, DatabaseBackupType backupType, string backupComment,
            long uncompressedSize, string serverName, string databaseName, byte[] nonce) :
                base(parentId, fileName, fileSize, lastLocalModificationDate, attributes, contentType,
                    encryptionType, backupInfoId, backupType, backupComment, uncompressedSize, serverName, databaseName, PackageTypes.AddDatabaseBackupFilePackageV3) {
            // A null or wrongly sized nonce is rejected before any copy, so the 12-byte copy below
            // cannot fail or read past the source.
            if (nonce == null || nonce.Length != 12) {
                throw new ArgumentException("Nonce must be exactly 12 bytes long", nameof(nonce));
            }

            _nonce = new byte[12];
            Array.Copy(nonce, _nonce, 12);
        }

        internal override RawPackage GetRawPackage() {
            RawPackage result = base.GetRawPackage();
            result.WriteBytes(_nonce);
            return result;
        }

        /// <summary>
        /// Gets the encryption nonce.
        /// </summary>
        /// <value>12 bytes nonce.</value>
        public byte[] Nonce {
            // Returns a fresh copy each time, so changing the returned array leaves the stored
            // nonce intact.
            get {
                byte[] result = new byte[12];
                Array.Copy(_nonce, result, 12);
                return result;
            }
        }
    }
}
