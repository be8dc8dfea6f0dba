/*
 * Adds a database backup file. After the AddFilePackageV4 fields it appends the backup info ID as
 * 64 bits, the backup comment as a string and the backup type as a 32-bit value. The raw
 * constructors read these three in the same order, and the field constructors set them from
 * arguments. Overloads that take a package type let versioned subclasses reuse this layout under
 * their own type code while appending more fields. The values are exposed read-only.
 */
using System;



namespace RSyncLib.DataPackages.InitTaskPackages.UploadElementPackages.AddFilePackages
{
    public class AddDatabaseBackupFilePackage : AddFilePackageV4
    {
        /// <summary>
        /// Unsigned 32-bit, to match the ReadUInt32 and WriteUInt32 calls. Incremental and
        /// TransactionLog take 1 and 2 by implicit numbering, so inserting a member would change
        /// what existing wire values decode to.
        /// </summary>
        public enum DatabaseBackupType : uint
        {
            Full = 0,
            Incremental,
            TransactionLog,
        }

        #region Fields

        private Int64 _databaseBackupInfoId;
        private String _backupComment;
        private DatabaseBackupType _backupType;

        #endregion

        #region Properties

        public Int64 DatabaseBackupInfoId
        {
            get { return _databaseBackupInfoId; }
        }

        public String BackupComment
        {
            get { return _backupComment; }
        }

        public DatabaseBackupType BackupType
        {
            get { return _backupType; }
        }

        #endregion

        #region Construction

        public AddDatabaseBackupFilePackage(RawPackage package) :
            base(PackageTypes.AddDatabaseBackupFilePackage, package)
        {
            // backup specific data
            _databaseBackupInfoId = package.ReadInt64();
            _backupComment = package.ReadString();
            // A number outside the enum still casts without error, so BackupType can hold an
            // undefined value read from the wire.
            _backupType = (DatabaseBackupType)package.ReadUInt32();
        }

        /// <summary>
        /// Same read sequence as the constructor above, but the type comes from the caller, so V2
        /// and V3 can parse their packages through it.
        /// </summary>
        public AddDatabaseBackupFilePackage(RawPackage package, PackageTypes packageType) :
            base(packageType, package)
        {
            // backup specific data
            _databaseBackupInfoId = package.ReadInt64();
            _backupComment = package.ReadString();
            _backupType = (DatabaseBackupType)package.ReadUInt32();
        }

        public AddDatabaseBackupFilePackage(long parentId, string fileName, long fileSize, DateTime lastLocalModificationDate,
            byte attributes, string contentType, byte encryptionType, Int64 backupInfoId, DatabaseBackupType backupType, String backupComment) :
            base(PackageTypes.AddDatabaseBackupFilePackage, parentId, fileName, fileSize, lastLocalModificationDate,
                attributes, contentType, encryptionType)
        {
            _databaseBackupInfoId = backupInfoId;
            _backupType = backupType;
            _backupComment = backupComment;
        }

        public AddDatabaseBackupFilePackage(long parentId, string fileName, long fileSize, DateTime lastLocalModificationDate,
            byte attributes, string contentType, byte encryptionType, Int64 backupInfoId, DatabaseBackupType backupType, String backupComment,
            PackageTypes package) :
            base(package, parentId, fileName, fileSize, lastLocalModificationDate,
                attributes, contentType, encryptionType)
        {
            _databaseBackupInfoId = backupInfoId;
            _backupType = backupType;
            _backupComment = backupComment;
        }

        #endregion

        internal override RawPackage GetRawPackage()
        {
            RawPackage result = base.GetRawPackage();

            result.WriteInt64(this.DatabaseBackupInfoId);
            result.WriteString(this.BackupComment);
            // Subclasses append their own fields after this one, so reordering these three writes
            // would break every derived layout as well.
            result.WriteUInt32((uint)this.BackupType);
            return result;
        }
    }
}
