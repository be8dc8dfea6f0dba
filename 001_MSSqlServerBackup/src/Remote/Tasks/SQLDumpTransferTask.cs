/*
 * Upload transfer task for one local database backup file. It stores the backup metadata, and when
 * the base upload machinery asks for an action, it opens the file and hands it with that metadata
 * to the database backup actions factory. CreateUploadAction always takes this add-new path under
 * ParentFolderId. The cancellation token is read from the backup task actions by the backup key at
 * construction, and the same actions and key are passed to each add-backup action.
 */
using Polly;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Actions.Upload;
using CoreStructure.TransferTasksManagement;
using BackupManagement;
using BackupManagement.TransferTasks;
using CoreStructure.FunctionalSubsystems;
using MSSqlServerBackup.Remote.Actions;
using Helpers;
using CoreStructure;
using System;
using System.IO;
using Communication.PublicApi;
using GarraNia.Paths;
using NLog;

namespace MSSqlServerBackup.Remote.Tasks
{
    class SQLDumpTransferTask : BaseUploadTransferTask, IDatabaseBackupUploadTransferTask
    {
        private readonly IDBBackupRemoteActionsFactory _addDBBackupActionFactory;
        private readonly IActionsAbstractFactory _overwriteActionsFactory;
        private readonly string RemoteFileName;
        private readonly System.Threading.CancellationToken _cancellationToken;
        private readonly IBackupTaskActions _backupTaskActions;
        private readonly string _backupKey;
        
        public long BackupInfoIDOnServer { get; }
        public string BackupComment { get; }
        public DBBackupType BackupType { get; }
        public DateTime BackupDate { get; }
        public long UncompressedSize { get; }
        public string ServerName { get; }
        public string DatabaseName { get; }
        public long ParentFolderId { get; }

        public SQLDumpTransferTask(IFSInfo localElement, TransferAction transferAction,
            IUploadOverwriteDecisionProvider uploadOverwriteDecisionProvider, IInternetConnectionChronServant retryManager,
            IUserQueriesFacade queriesManager, ISynchronizationDatabase synchronizationDatabase,
            ISynchronizationDatabaseHandlesManager synchDbHandlesManager, ITransferToken token, int trialNumber, RemoteFileDescription remoteFileDescription,
            IDBBackupRemoteActionsFactory addDBBackupActionFactory, IActionsAbstractFactory overwriteActionsFactory, string remoteFileName,
            long backupInfoIDOnServer, string backupComment, DBBackupType type, ITransferGroup transferGroup, TransferGroupsComponents.IUploadTasksStatistics statistics, ILoggedUserContext context,
            long uncompressedSize, string serverName, string databaseName, ILogger logger, long parentFolderId, IBackupTaskActions backupTaskActions, string backupKey)
            : base(localElement, transferAction, null, retryManager, queriesManager, synchronizationDatabase, synchDbHandlesManager, token, trialNumber, remoteFileDescription, false, transferGroup, statistics, context, TransferType.Upload, logger, null)
        {
            // Only the add-backup factory is checked; the overwrite actions factory is stored as
            // given.
            if (addDBBackupActionFactory == null)
            {
                throw new ArgumentNullException(nameof(addDBBackupActionFactory));
            }

            RemoteFileName = remoteFileName;
            _addDBBackupActionFactory = addDBBackupActionFactory;
            _overwriteActionsFactory = overwriteActionsFactory;
            BackupInfoIDOnServer = backupInfoIDOnServer;
            BackupComment = backupComment;
            BackupType = type;
            // BackupDate is the local time at which this task object was created.
            BackupDate = DateTime.Now;
            UncompressedSize = uncompressedSize;
            ServerName = serverName;
            DatabaseName = databaseName;
            ParentFolderId = parentFolderId;
            // The token is read once, here, and reused for each add-backup action this task
            // creates.
            _cancellationToken = backupTaskActions.GetCancellationToken(backupKey);
            _backupTaskActions = backupTaskActions;
            _backupKey = backupKey;
        }

        protected override IUploadRemoteAction CreateAddNewElementUploadAction(long parentDatbaseId, IFSInfo info, bool isFolder)
        {
            // A backup upload must be a file; a folder request throws InvalidOperationException.
            if (isFolder)
            {
                throw new InvalidOperationException("Missing database backup file");
            }

            var localElement = new FileInfo(LocalPath.FullPath);
            // LastModificationTime is refreshed from disk on each call, before the file is opened.
            LastModificationTime = File.GetLastWriteTime(localElement.FullName);
            FileStream localFileStream = null;
            // Any exception from the open triggers up to 3 further attempts, 10 seconds apart, so
            // four attempts span at least 30 seconds of waiting; if the last one fails, its
            // exception propagates.
            Polly.Policy.Handle<Exception>().WaitAndRetry(3, _ => TimeSpan.FromSeconds(10)).Execute(() => { localFileStream = File.Open(localElement.FullName, FileMode.Open); });
            // Archive is sent as the attribute value whatever the file's actual attributes are;
            // the MIME type is derived from the full path, and the stream opened above is handed
            // to the action.
            return _addDBBackupActionFactory.CreateAddDatabaseBackupAction(parentDatbaseId, this.RemoteFileName, Size, localElement.LastWriteTime, (byte)FileAttributes.Archive.FileAttributesToSbyte(), localElement.FullName.GetMimeType(), localFileStream,
                RemoteFileDescription, BackupInfoIDOnServer, BackupComment, BackupType, UncompressedSize, ServerName, DatabaseName, _cancellationToken, _backupTaskActions,
                _backupKey);
        }
        
        protected override IUploadRemoteAction CreateOverwriteUploadAction(long remoteId, IFSInfo info, bool isFolder)
        {
            var localElement = new FileInfo(LocalPath.FullPath);
            // This path opens the file once, without retries, and sends the file's real
            // attributes.
            var localFileStream = File.Open(localElement.FullName, FileMode.Open);
            LastModificationTime = File.GetLastWriteTime(localElement.FullName);

            return _overwriteActionsFactory.CreateOverwriteFileRemoteAction(remoteId, localElement.LastWriteTime, (byte)localElement.Attributes.FileAttributesToSbyte(), isFolder, 
                localElement.FullName.GetMimeType(), localFileStream, RemoteFileDescription);
        }

        protected override IUploadRemoteAction CreateUploadAction(bool isFolder)
        {
            // Clears _wasExisting and always takes the add-new path, using ParentFolderId from
            // construction and the stored _localElement.
            _wasExisting = false;
            return CreateAddNewElementUploadAction(ParentFolderId, _localElement, isFolder);
        }
    }
}
