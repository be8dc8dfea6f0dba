/*
 * Creates the remote actions for database backups: an upload action for a backup file and a
 * removal action for a backup on the server. The factory keeps the user context, the stream
 * decorator provider factory and the compression feature. Each action it creates gets its logger
 * from the user context.
 */
using System;
using System.IO;
using Communication.PublicApi;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions.Upload;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using Helpers;
using NLog;
using DatabaseBackupType = CoreStructure.FunctionalSubsystems.DatabaseBackup.DBBackupType;
using System.Threading;
using CoreStructure;

namespace MSSqlServerBackup.Remote.Actions
{
    public interface IDBBackupRemoteActionsFactory
    {
        IAddRemoteAction CreateAddDatabaseBackupAction(long parentId, string fileName, long fileSize,
            DateTime localModificationDate, byte attributes, string contentType, FileStream localFileStream,
            RemoteFileDescription remoteFileDescription, long backupInfoIdOnServer, string backupComment, DatabaseBackupType type,
            long uncompressedSize, string serverName, string databaseName, System.Threading.CancellationToken cancellationToken, IBackupTaskActions backupTaskActions, string backupKey);
        
        IRemoveDatabaseBackupRemoteAction CreateRemoveDatabaseBackup(ulong backupId);
    }

    public class DBBackupRemoteActionsFactory : IDBBackupRemoteActionsFactory
    {
        /// <summary>
        /// Decides whether upload packages are compressed; it is queried once for each upload
        /// action created.
        /// </summary>
        private readonly AbstractPackageCompressionFeature _compressionFeature;
        private readonly IStreamDecoratorProviderFactory _factory;
        private readonly ILoggedUserContext _userContext;

        public DBBackupRemoteActionsFactory(ILoggedUserContext context, IStreamDecoratorProviderFactory factory, AbstractPackageCompressionFeature compressionFeature)
        {
            _factory = factory;
            _compressionFeature = compressionFeature;
            _userContext = context;
        }

        public IAddRemoteAction CreateAddDatabaseBackupAction(long parentId, string fileName, long fileSize,
            DateTime localModificationDate, byte attributes, string contentType, FileStream localFileStream,
            RemoteFileDescription remoteFileDescription, long backupInfoIdOnServer, string backupComment, DatabaseBackupType type,
            long uncompressedSize, string serverName, string databaseName, System.Threading.CancellationToken cancellationToken, IBackupTaskActions backupTaskActions, string backupKey)
        {
            // Sets the compression flag on the description before the stream decorator provider is
            // requested for that description, so the provider is obtained after the flag is set;
            // EnsureAvaliability is asked with true.
            remoteFileDescription.CompressPackages = _compressionFeature.EnsureAvaliability(true);

            // Wraps the inputs in AddDatabaseBackupFileRemoteAction, whose constructor throws on a
            // null comment, a blank server or database name, or an unknown backup type.
            return new AddDatabaseBackupFileRemoteAction(_userContext, parentId, fileName, localModificationDate, attributes, contentType, localFileStream,
                remoteFileDescription, _factory.GetProvider(remoteFileDescription), backupInfoIdOnServer, backupComment, type, uncompressedSize, 
                serverName, databaseName, _userContext.GetLogger(), cancellationToken, backupTaskActions, backupKey);
        }
        
        public IRemoveDatabaseBackupRemoteAction CreateRemoveDatabaseBackup(ulong backupId)
        {
            // The removal action carries only the backup id and the user context's logger.
            return new RemoveDatabaseBackupRemoteAction(_userContext, backupId, _userContext.GetLogger());
        }
    }
}
