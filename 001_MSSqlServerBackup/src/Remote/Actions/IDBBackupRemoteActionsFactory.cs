/*
 * Creates remote actions for database backups: one that adds a backup file from an open local
 * stream together with its metadata, and one that removes a backup by id.
 */
using System;
using System.IO;
using System.Threading;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions.Upload;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure;

namespace MSSqlServerBackup.Remote.Actions
{
    public interface IDBBackupRemoteActionsFactory
    {

        /// <summary>
        /// Besides the stream, this takes file size, modification date, attributes, content type,
        /// backup type, uncompressed size, server and database names, a cancellation token and a
        /// backup key.
        /// </summary>
        IAddRemoteAction CreateAddDatabaseBackupAction(long parentId, string fileName, long fileSize, DateTime localModificationDate, byte attributes, string contentType,
                                                       FileStream localFileStream, RemoteFileDescription remotefileDescription, long backupInfoIdOnServer, string backupComment, DBBackupType type,
                                                       long uncompressedSize, string serverName, string databaseName, CancellationToken cancellationToken, IBackupTaskActions backupTaskActions, string backupKey);

        /// <summary>
        /// The backup id here is unsigned, while the add action's server-side backup info id is a
        /// signed long.
        /// </summary>
        IRemoveDatabaseBackupRemoteAction CreateRemoveDatabaseBackup(ulong backupId);

    }
}
