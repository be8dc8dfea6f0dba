/*
 * Builds the upload action that sends one database backup file to the remote side together with
 * its backup metadata. The constructor validates the comment, server name and database name, and
 * converts the subsystem's backup type into the package's own enum. GenerateInitPackage then puts
 * that metadata into the upload's opening package: the V3 layout with a nonce for encrypted files,
 * and V2 otherwise. PerformActionIfNeeded hands control to the backup task actions, keyed by the
 * backup key given at construction.
 */
using System;
using System.IO;
using System.Threading;
using Communication.PublicApi;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.RemoteCommunication;
using CoreStructure;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.RemoteCommunication.Actions.Upload;
using Helpers;
using NLog;
using RSyncLib.DataPackages.InitTaskPackages;

using DatabaseBackupType = CoreStructure.FunctionalSubsystems.DatabaseBackup.DBBackupType;
using PackageTypeOfDatabaseBackupType = RSyncLib.DataPackages.InitTaskPackages.UploadElementPackages.AddFilePackages.AddDatabaseBackupFilePackage.DatabaseBackupType;
using RSyncLib;
using RsyncCommunication.Actions.Upload;
using RSyncLib.DataPackages.InitTaskPackages.UploadElementPackages.AddFilePackages;

namespace MSSqlServerBackup.Remote.Actions
{
    class AddDatabaseBackupFileRemoteAction : AddFileRemoteAction
    {
        private long BackupInfoId { get; set; }
        private string BackupComment { get; set; }
        /// <summary>
        /// Package-side backup type, assigned only in the constructor from the subsystem's
        /// DBBackupType.
        /// </summary>
        private PackageTypeOfDatabaseBackupType Type { get; set; }
        
        /// <summary>
        /// Size before compression, passed unchanged into both init package versions.
        /// </summary>
        private readonly long _uncompressedSize;
        private readonly string _serverName;
        private readonly string _databaseName;
        private readonly IBackupTaskActions _backupTaskActions;
        private readonly string _backupKey;

        public AddDatabaseBackupFileRemoteAction(ILoggedUserContext context, long parentId, string fileName, DateTime localModificationDate, byte attributes, string contentType,
            FileStream localFileStream, RemoteFileDescription remoteFileDescription, StreamDecoratorProvider streamDecoratorProvider, long backupInfoId, string backupComment, DBBackupType backupType,
            long uncompressedSize, string serverName, string databaseName, ILogger logger, CancellationToken cancellationToken, IBackupTaskActions backupTaskActions, string backupKey)
            : base(context, parentId, fileName, localModificationDate, attributes, false, contentType, localFileStream, remoteFileDescription, streamDecoratorProvider, logger, cancellationToken)
        {
            // A null comment is rejected before anything else is set, but an empty one is
            // accepted; the server and database names below are held to a stricter whitespace
            // check.
            if (backupComment == null)
            {
                throw new ArgumentNullException(nameof(backupComment));
            }

            // The two enums differ in naming: a Differential backup goes to the package as
            // Incremental, while Full and TransactionLog map by name. Any other value, for example
            // an integer cast to the enum outside its members, throws ArgumentException.
            switch (backupType)
            {
                case DatabaseBackupType.Differential:
                    Type = PackageTypeOfDatabaseBackupType.Incremental;
                    break;
                case DatabaseBackupType.Full:
                    Type = PackageTypeOfDatabaseBackupType.Full;
                    break;
                case DatabaseBackupType.TransactionLog:
                    Type = PackageTypeOfDatabaseBackupType.TransactionLog;
                    break;
                default:
                    throw new ArgumentException("Unknown backup type");
            }

            BackupInfoId = backupInfoId;
            BackupComment = backupComment;
            this._uncompressedSize = uncompressedSize;
            // Whitespace-only names such as " " are rejected here with ArgumentNullException, even
            // though they are not null.
            if (string.IsNullOrWhiteSpace(serverName)) throw new ArgumentNullException(nameof(serverName));
            if (string.IsNullOrWhiteSpace(databaseName)) throw new ArgumentNullException(nameof(databaseName));
            this._serverName = serverName;
            this._databaseName = databaseName;
            _backupTaskActions = backupTaskActions;
            _backupKey = backupKey;
        }

        public override void PerformActionIfNeeded()
        {
            // Delegates entirely to the backup task actions, identified by the key received at
            // construction.
            _backupTaskActions.PerformBackupTaskActionIfNeeded(_backupKey);
        }

        protected override UploadRequestPackage GenerateInitPackage()
        {
            // Encrypted files need the nonce on the remote side, so they use the V3 package, which
            // is V2's argument list plus EncryptionNonce; both versions send the encryption kind
            // as a byte.
            if (RemoteFileDescription.IsEncrypted)
            {
                return new AddDatabaseBackupFilePackageV3(ParentId, FileName, FileSize, _localModificationDate,
                    _attributes, _contentType, (byte) RemoteFileDescription.Encryption, BackupInfoId, Type, BackupComment, _uncompressedSize, _serverName, _databaseName,
                    RemoteFileDescription.EncryptionNonce);
            }
            else
            {
                return new AddDatabaseBackupFilePackageV2(ParentId, FileName, FileSize, _localModificationDate,
                    _attributes, _contentType, (byte) RemoteFileDescription.Encryption, BackupInfoId, Type, BackupComment, _uncompressedSize, _serverName, _databaseName);
            }
        }
    }
}
