/*
 * Builds upload transfer tasks for database backup files and registers each one in its transfer
 * group. The public method derives the remote file description and the server-side id from the
 * backup task and backup data. A private overload then creates an SQLDumpTransferTask with the
 * factory's shared services and adds it to the group before returning it. All seven services are
 * required at construction and checked for null.
 */
using CoreStructure.RemoteCommunication;
using Helpers;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.MultiDatabaseBackup.Models;
using CoreStructure.TransferTasksManagement;
using BackupManagement;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure;
using System;

namespace MSSqlServerBackup.Remote.Tasks
{
    public class DatabaseBackupTransferTasksFactory : IDatabaseBackupTransferTasksFactory
    {
        private readonly IInternetConnectionChronServant _retryManager;
        private readonly IUserQueriesFacade _userQueriesFacade;
        private readonly ISynchronizationDatabase _synchronizationDatabase;
        private readonly MSSqlServerBackup.Remote.Actions.IDBBackupRemoteActionsFactory _backupActionsFactory;
        private readonly ISynchronizationDatabaseHandlesManager _synchronizationHandlesManager;
        private readonly TransferGroupsComponents.IUploadTasksStatistics _statistics;
        private readonly ILoggedUserContext _userContext;

        public DatabaseBackupTransferTasksFactory(IInternetConnectionChronServant retryManager, IUserQueriesFacade userQueriesFacade,
            ISynchronizationDatabase synchronizationDatabase,
            MSSqlServerBackup.Remote.Actions.IDBBackupRemoteActionsFactory backupActionsFactory,
            ISynchronizationDatabaseHandlesManager synchronizationHandlesManager, TransferGroupsComponents.IUploadTasksStatistics statistics, ILoggedUserContext userContext)
        {
            // Each dependency is checked here, and the fields are readonly, so no task built by
            // this factory receives a null service from it.
            _retryManager = retryManager ?? throw new ArgumentNullException(nameof(retryManager));
            _userQueriesFacade = userQueriesFacade ?? throw new ArgumentNullException(nameof(userQueriesFacade));
            _synchronizationDatabase = synchronizationDatabase ?? throw new ArgumentNullException(nameof(synchronizationDatabase));
            _backupActionsFactory = backupActionsFactory ?? throw new ArgumentNullException(nameof(backupActionsFactory));
            _synchronizationHandlesManager = synchronizationHandlesManager ?? throw new ArgumentNullException(nameof(synchronizationHandlesManager));
            _statistics = statistics ?? throw new ArgumentNullException(nameof(statistics));
            _userContext = userContext ?? throw new ArgumentNullException(nameof(userContext));
        }

        public IDatabaseBackupUploadTransferTask CreateUploadDatabaseBackupTask(IFSInfo localElement, ITransferToken token,
            string fileNameOnServer, IDatabaseBackupTask backupTask, BackupInformationData backupData, ITransferGroup transferGroup, long parentFolderId, IBackupTaskActions backupTaskActions, string backupKey)
        {
            // Only an Encrypted value of exactly 1 turns encryption on; 0 or 2 both mean
            // unencrypted. Compression comes straight from the task, and the third description
            // argument is false. The first attempt is trial 0, and the task's RemoteId.Value
            // becomes the backup info id sent to the server.
            return CreateUploadDatabaseBackupTask(localElement, new RemoteFileDescription(backupTask.Encrypted == 1, backupTask.Compression, false), token, 0,
                fileNameOnServer, backupTask.RemoteId.Value, backupData.BackupComment, backupData.Type, transferGroup, backupData.UncompressedSize, backupData.ServerName, backupData.DatabaseName, parentFolderId, backupTaskActions, backupKey);
        }

        private IDatabaseBackupUploadTransferTask CreateUploadDatabaseBackupTask(IFSInfo localElement,
            RemoteFileDescription remoteFileDescription, ITransferToken token, int trialNumber, string fileNameOnServer, long backupInfoIdOnServer, string backupComment, DBBackupType backupType,
            ITransferGroup transferGroup, long uncompressedSize, string serverName, string databaseName, long parentFolderId, IBackupTaskActions backupTaskActions, string backupKey)
        {
            // Passes null for the overwrite decision provider and for the overwrite actions
            // factory; the task's CreateUploadAction always takes the add-new path using
            // parentFolderId.
            var task = new SQLDumpTransferTask(localElement, TransferAction.Upload, null, _retryManager,
                _userQueriesFacade, _synchronizationDatabase, _synchronizationHandlesManager, token, trialNumber,
                remoteFileDescription, _backupActionsFactory, null, fileNameOnServer, backupInfoIdOnServer, backupComment, backupType,
                transferGroup, _statistics, _userContext, uncompressedSize, serverName, databaseName, _userContext.GetLogger(), parentFolderId, backupTaskActions, backupKey);

            // The group receives the task before the caller does, so the returned task is already
            // registered in its group.
            transferGroup.AddTransferTask(task);

            return task;
        }
    }
}
