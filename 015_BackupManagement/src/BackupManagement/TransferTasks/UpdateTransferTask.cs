/*
 * Downloads a newer revision of a file and records the result in the synchronization database. A
 * trial transfers only when the database has no entry for the local path or holds a revision other
 * than the remote one, and the synchronization manager ignores the file during the trial. The
 * factory-built update action gets a temporary path beside the target and the stored modification
 * date. It is kept so that UpdateFileInfo can later store its revision. Folders are never
 * downloaded, existing local files are always overwritten, and a file-modified failure ends the
 * task abnormally instead of propagating.
 */
using System;
using BaseStructures;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Actions.Synchronize;
using CoreStructure.RemoteCommunication;
using CoreStructure.TransferTasksManagement;
using Helpers;
using GarraNia.Paths;
using CoreStructure.RemoteCommunication.Rsync;
using RsyncCommunication.TransferRates;
using CoreStructure.FunctionalSubsystems;
using System.IO;
using System.Security.Permissions;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using TransferGroupsComponents;

namespace BackupManagement.TransferTasks
{
    internal class UpdateTransferTask : BaseDownloadTransferTask
    {
        private readonly ISynchronizationDatabase _synchronizationDatabase;
        private readonly IActionsAbstractFactory _actionsFactory;
        /// <summary>
        /// Set by CreateDownloadFileRemoteAction and read by UpdateFileInfo for the revision, so
        /// that update relies on an action having been created first.
        /// </summary>
        ITwoWaySynchronizationAction _action;
        private readonly ITransferGroup _transferGroup;
        private readonly ISynchronizationRoot _synchronizationRoot;
        private IBardLocalPath _tmpPath;
        private readonly ISynchronizationManager _synchronizationManager;

        #region Constructor
        public UpdateTransferTask(IBardLocalPath localTargetPath, RemoteElementInformation remoteElement, ISynchronizationRoot synchronizationRoot,
                                    IDownloadOverwriteDecisionProvider downloadOverwriteDecisionProvider, ISimplifiedUserQueriesFacade fileSystem, IInternetConnectionChronServant retryManager,
                                    ISynchronizationDatabaseHandlesManager dbManager, ITransferGroup transferGroup,
                                    TransferAction action, int trialNumber,
                                    IUploadTasksStatistics statistics,
                                    ILoggedUserContext context, ISynchronizationDatabase synchronizationDatabase,
                                    IActionsAbstractFactory actionsFactory, ISynchronizationManager synchronizationManager, NLog.ILogger logger) :
            base(localTargetPath, remoteElement, downloadOverwriteDecisionProvider, fileSystem, retryManager, dbManager, action, trialNumber,
            statistics, context, logger)
        {
            _synchronizationDatabase = synchronizationDatabase;
            _actionsFactory = actionsFactory;
            _transferGroup = transferGroup;
            _synchronizationRoot = synchronizationRoot;
            _synchronizationManager = synchronizationManager;
            // The temporary file sits in the target's folder and is named after the target plus
            // the temporary extension. It is passed to the update action as its second path.
            _tmpPath = localTargetPath.GetParent().Combine(localTargetPath.GetFileName() + IBardLocalPath.TemporaryFileExtension);
        }
        #endregion

        #region RsyncTransferTask overriden methods
        protected override void TrySingleTransfer()
        {
            try
            {
                ISynchronizedElement synchronizedElement;
                // The download is skipped when the stored revision already equals the remote one.
                // A missing entry, or a stored revision that differs from the remote, leads to a
                // transfer.
                if (!_synchronizationDatabase.TryGetElementData(LocalPath, out synchronizedElement, null) ||
                        synchronizedElement.Revision != this.RemoteElement.Revision)
                {
                    // Ignoring starts just before the download. StopIgnoringFile in the finally
                    // block runs on every path, including the one where nothing was downloaded.
                    _synchronizationManager.StartIgnoringFile(this.LocalPath);
                    base.TrySingleTransfer();
                }
            }
            catch (RsyncCommunication.Actions.TwoWaySynchronization.FileModifiedException ex)
            {
                _logger.Error(ex);
                // A file modified during the update is logged and the task is ended abnormally.
                // The exception does not reach the retry loop, so there is no further trial.
                this.OnCompletedAbnormally();
            }
            finally
            {
                _synchronizationManager.StopIgnoringFile(this.LocalPath);
            }
        }

        protected override ApproachToLocalFileOnDownload CheckApproachToLocalElement(FileSystemInfo localElement)
        {
            // Every local element is replaced, whatever its current state.
            return ApproachToLocalFileOnDownload.Overwrite; // In this (concrete) overriden method: Ignore argument (always returns Overwrite)
        }

        /// <summary>
        /// Update information about file like its verification status and similar
        /// </summary>
        /// <param name="localPathToElement">Path to element (file or folder) to read info from</param>
        protected override void UpdateFileInfo(string localPathToElement)
        {
            // Base bookkeeping runs first, and the database changes below then adjust the entry
            // for this path.
            base.UpdateFileInfo(localPathToElement);
            
            // Read before the branch because adding a new entry needs the file's status and last
            // write time.
            IFSInfo fsInfo = _transferGroup.SourceConnection.GetInfo(this.LocalPath);
            ISynchronizedElement synchronizedElement;
            if (_synchronizationDatabase.TryGetElementData(LocalPath, out synchronizedElement, null))
            {
                // The stored date is replaced only when the remote element carries a local
                // modification date.
                if (this.RemoteElement.LocalModificationDate.HasValue)
                    _synchronizationDatabase.UpdateModificationDate(this.LocalPath, this.RemoteElement.LocalModificationDate.Value, null); // Change to local modification date, because we are downloading anyway
                // Keeps the existing transfer-status flags but clears TransmittedToServer and
                // TransmittedToClient.
                _synchronizationDatabase.UpdateTransferStatus(this.LocalPath, 
                    synchronizedElement.LastTransferStatus
                    & ~LastTransferStatus.TransmittedToServer
                    & ~LastTransferStatus.TransmittedToClient,
                    null, null);
            }
            else
            {
                RemoteFileDescription fileDescription = new RemoteFileDescription(_synchronizationRoot.Encrypted == 1,
                    _synchronizationRoot.Compression, false);

                // An untracked path is added as a non-root element, with the default transfer
                // status and the file's current status and last write time.
                _synchronizationDatabase.AddToSynchronizationAsNonRoot(this.LocalPath,
                    fsInfo.Status, default(LastTransferStatus),
                    fsInfo.LastWriteTime, null, null);
            }
            String hashsum;
            // The hashsum is computed from the downloaded file, opened read-only with read
            // sharing, and the file is closed before the database is updated.
            using (FileStream fs = System.IO.File.Open(LocalPath.FullPath, FileMode.Open, FileAccess.Read,
                                                       FileShare.Read))
            {
                hashsum = FileUtils.CalculateHashSum(fs);
            }
            _synchronizationDatabase.UpdateHashsum(this.LocalPath, hashsum, null);
            // Stores the revision reported by the update action created for this download.
            _synchronizationDatabase.UpdateRevision(this.LocalPath, _action.Revision, null);
            try
            {
                // A failure to add privileges is only logged, and the database updates above stay
                // in place.
                FileUtils.AddPrivilegesForFile(LocalPath.FullPath);
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }
        }

        protected override IRemoteAction CreateDownloadFileRemoteAction(long databaseId, string localPathToElement, DownloadActionFileOpenMode mode, EncryptionType encryptionType)
        {
            ISynchronizedElement synchronizedElement;
            DateTime date;
            // Uses the stored modification date when the path is tracked, otherwise
            // DateTime.MinValue.
            if (_synchronizationDatabase.TryGetElementData(LocalPath, out synchronizedElement, null))
            {
                date = synchronizedElement.ModificationDate;
            }
            else
                date = DateTime.MinValue;
            // The action is stored in _action as well as returned.
            return _action = _actionsFactory.CreateUpdateAction(databaseId, localPathToElement, _tmpPath.FullPath, date);
        }

        protected override bool DownloadFolder(string localPathToElement, ApproachToLocalFileOnDownload approach)
        {
            // Always returns false, so no folder is downloaded by this task.
            return false;
        }

        /// <summary>
        /// Size comes from the remote element, and SizeOnCreation returns the same value.
        /// </summary>
        public override long Size
        {
            get
            {
                return RemoteElement.Size;
            }
        }

        public override long SizeOnCreation
        {
            get
            {
                return Size;
            }
        }
        #endregion
    }
}
