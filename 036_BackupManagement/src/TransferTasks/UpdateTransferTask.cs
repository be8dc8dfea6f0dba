/*
 * Downloads a newer remote revision over an already synchronized local file and records the result
 * in the synchronization database. An attempt is skipped when the database already holds the
 * remote revision. Otherwise the synchronization manager ignores the file while the base download
 * runs an update action that goes through a temporary path beside the target. UpdateFileInfo then
 * refreshes the row's flags, hash and revision. Folders are never created, and the local element
 * is always overwritten.
 */
using System;
using System.IO;
using BackupManagement.Exceptions;
using BackupManagement.TransferTasks.TransferProblemsSolving;
using BackupManagement.TransferTasksRestore;
using BaseStructures;
using BaseStructures.RemoteElementDescription;
using CoreStructure.CrashRecovery;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Actions.Synchronize;
using CoreStructure.RemoteCommunication.Exceptions;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.TransferTasksManagement;
using Helpers;
using GarraNia.Paths;
using MiddleLayer.Crypt.Exceptions;
using NLog;
using RemoteCommunication;
using RsyncCommunication;
using RsyncCommunication.Actions.TwoWaySynchronization;
using RsyncCommunication.TransferRates;
using TransferGroupsComponents;

namespace BackupManagement.TransferTasks {
    internal class UpdateTransferTask : BaseDownloadTransferTask {
        private readonly ISynchronizationDatabase _synchronizationDatabase;
        private readonly IActionsAbstractFactory _actionsFactory;
        private ITwoWaySynchronizationAction _action;
        private readonly ITransferGroup _transferGroup;
        private readonly ISynchronizationRoot _synchronizationRoot;
        /// <summary>
        /// Built as parent plus file name plus TemporaryFileExtension, so for a target a.txt the
        /// temporary file sits in the same folder under that name with the extension appended.
        /// </summary>
        private CymeVelLocalPath _tmpPath;
        private readonly ISynchronizationManager _synchronizationManager;

        /// <summary>
        /// Size follows the remote element, and SizeOnCreation reuses it.
        /// </summary>
        public override long Size => RemoteElement.Size;

        public override long SizeOnCreation => Size;

        public UpdateTransferTask(CymeVelLocalPath localTargetPath, RemoteElementInformation remoteElement, ISynchronizationRoot synchronizationRoot,
                                    IDownloadOverwriteDecisionProvider downloadOverwriteDecisionProvider,
                                    ISimplifiedUserQueriesFacade fileSystem, IInternetConnectionChronServant retryManager,
                                    ISynchronizationDatabaseHandlesManager dbManager, ITransferGroup transferGroup,
                                    TransferAction action, int trialNumber, IUploadTasksStatistics statistics, ILoggedUserContext context,
                                    ISynchronizationDatabase synchronizationDatabase, IActionsAbstractFactory actionsFactory, ISynchronizationManager synchronizationManager, NLog.ILogger logger)
            : base(localTargetPath, remoteElement, downloadOverwriteDecisionProvider, fileSystem, retryManager, dbManager, action, trialNumber, statistics, context, logger) {
            _synchronizationDatabase = synchronizationDatabase;
            _actionsFactory = actionsFactory;
            _transferGroup = transferGroup;
            _synchronizationRoot = synchronizationRoot;
            _synchronizationManager = synchronizationManager;
            _tmpPath = localTargetPath.GetParent().Combine(localTargetPath.GetFileName() + CymeVelLocalPath.TemporaryFileExtension);
        }

        /// <summary>
        /// StopIgnoringFile runs in finally, even when the revision check returns before
        /// StartIgnoringFile was called. A FileModifiedException is logged and ends the task as
        /// Cancelled instead of reaching TryTransfer's retry logic; other exceptions propagate.
        /// </summary>
        protected override void TrySingleTransfer() {
            try {
                ISynchronizedElement db;
                if (_synchronizationDatabase.TryGetElementData(LocalPath, out db) && db.Revision == RemoteElement.Revision)
                    return;

                _synchronizationManager.StartIgnoringFile(LocalPath);
                base.TrySingleTransfer();
            }
            catch (FileModifiedException ex) {
                _logger.Error(ex);
                OnCompletedAbnormally();
            }
            finally {
                _synchronizationManager.StopIgnoringFile(LocalPath);
            }
        }

        /// <summary>
        /// The local element is never examined, so every attempt downloads whatever exists locally.
        /// </summary>
        protected override ApproachToLocalFileOnDownload CheckApproachToLocalElement(FileSystemInfo localElement) {
            return ApproachToLocalFileOnDownload.Download;
        }

        /// <summary>
        /// Uses _action, which CreateDownloadFileRemoteAction assigns, so it must run after that
        /// call. For an existing row only the NotDeletedLocally and ToBeDownloaded bits are
        /// cleared, and every other status bit is kept. A missing row is added as a non-root entry
        /// with status Nothing and the local last write time. The hash is computed from the file
        /// now on disk, opened read-only with read sharing.
        /// </summary>
        protected override void UpdateFileInfo(string localPathToElement) {
            base.UpdateFileInfo(localPathToElement);
            IFSInfo localElementInfo = _transferGroup.SourceConnection.GetInfo(LocalPath);
            ISynchronizedElement dbElement;
            if (_synchronizationDatabase.TryGetElementData(LocalPath, out dbElement)) {
                if (RemoteElement.LocalModificationDate != null)
                    _synchronizationDatabase.UpdateModificationDate(LocalPath, RemoteElement.LocalModificationDate.Value);

                _synchronizationDatabase.UpdateTransferStatus(LocalPath, dbElement.LastTransferStatus &
                                                              ~LastTransferStatus.NotDeletedLocally &
                                                              ~LastTransferStatus.ToBeDownloaded, null);

            } else {

                RemoteFileDescription remoteFileDescription = new RemoteFileDescription(_synchronizationRoot.Encrypted == 1,
                    _synchronizationRoot.Compression, false);

                _synchronizationDatabase.AddToSynchronizationAsNonRoot(LocalPath, localElementInfo.Status, LastTransferStatus.Nothing,
                     localElementInfo.LastWriteTime, null);
            }

            string hashSum;
            using (FileStream str = File.Open(LocalPath.FullPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                hashSum = FileUtils.CalculateHashSum(str);

            _synchronizationDatabase.UpdateHashsum(LocalPath, hashSum);
            _synchronizationDatabase.UpdateRevision(LocalPath, _action.Revision);
        }

        /// <summary>
        /// Passes the stored modification date, or DateTime.MinValue when the path has no row. The
        /// created action is kept in _action for the revision update in UpdateFileInfo.
        /// </summary>
        protected override IRemoteAction CreateDownloadFileRemoteAction(long databaseId, string localPathToElement, DownloadActionFileOpenMode mode, EncryptionType encryptionType) {
            ISynchronizedElement dbElement = null;
            DateTime dbModificationDate;
            if (_synchronizationDatabase.TryGetElementData(LocalPath, out dbElement))
                dbModificationDate = dbElement.ModificationDate;
            else
                dbModificationDate = DateTime.MinValue;
            return _action = _actionsFactory.CreateUpdateAction(databaseId, localPathToElement, _tmpPath.FullPath, dbModificationDate);
        }

        /// <summary>
        /// Updates create no folders and report false.
        /// </summary>
        protected override bool DownloadFolder(string localPathToElement, ApproachToLocalFileOnDownload approach) {
            return false;
        }

        #region CrashRecovery

        public override ICrashRecoveryInfo CreateNewRecoveryInfo() {
            // The flag is true only when neither a file nor a directory exists at the local path;
            // the temporary path is recorded alongside the target.
            return new UpdateTransferTaskRecoveryInfo(!File.Exists(LocalPath.FullPath) && !Directory.Exists(LocalPath.FullPath), LocalPath, _tmpPath);
        }

        #endregion
    }
}
