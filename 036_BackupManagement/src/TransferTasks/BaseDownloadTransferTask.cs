/*
 * Downloads one remote file or folder to its local path over rsync, first deciding how to treat
 * whatever already exists there. Each attempt in TrySingleTransfer resolves the local element and
 * asks for an approach; the first answer is cached so retries repeat it. A file then gets a
 * download action built and run, while a folder goes to the subclass's DownloadFolder. After a
 * file download, the remote modification time and attributes are copied onto the local file.
 * Subclasses provide the concrete download action and the folder handling.
 */
namespace BackupManagement.TransferTasks
{
    using System;
    using System.IO;
    using CoreStructure.FunctionalSubsystems.Crypt;
    using CoreStructure.HighLevel;
    using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
    using CoreStructure.RemoteCommunication;
    using CoreStructure.RemoteCommunication.Rsync;
    using CoreStructure.TransferTasksManagement;
    using Helpers.Enums;
    using GarraNia.Paths;
    using NLog;
    using RsyncCommunication.Exceptions;
    using RsyncCommunication.TransferRates;
    using TransferGroupsComponents;

    internal abstract class BaseDownloadTransferTask : RsyncTransferTask, IDownloadTransferTask
    {
        private readonly ISimplifiedUserQueriesFacade _fileSystem;        

        private readonly IDownloadOverwriteDecisionProvider _downloadOverwriteDecisionProvider;

        /// <summary>
        /// Approach chosen on the first attempt; it stays null until CheckApproachToLocalElement
        /// runs and is then reused by every later attempt of this task.
        /// </summary>
        private ApproachToLocalFileOnDownload? _lastChosenApproachToFile;

        public BaseDownloadTransferTask(
            IBardLocalPath localTargetPath, 
            RemoteElementInformation remoteElement, 
            IDownloadOverwriteDecisionProvider downloadOverwriteDecisionProvider,
            ISimplifiedUserQueriesFacade fileSystem,
            IInternetConnectionChronServant retryManager,
            ISynchronizationDatabaseHandlesManager dbManager,
            TransferAction action,
            int trialNumber,
            IUploadTasksStatistics statistics,
            Helpers.ILoggedUserContext context,
            ILogger logger)
            : base(
                  localTargetPath, 
                  remoteElement, 
                  action,
                  retryManager,
                  dbManager,
                  statistics,
                  context, trialNumber,
                  GlobalTransferRates.Download,
                  logger)
        {
            _fileSystem = fileSystem;
            _downloadOverwriteDecisionProvider = downloadOverwriteDecisionProvider;
        }

        public override ITransferToken Token
        {
            get
            {
                // Downloads have no transfer token, so any read of this property throws.
                throw new NotSupportedException("Tokens not supported for downloads!");
            }
        }

        public override bool NeedsNewSession
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// One download attempt. Cancel stops the task, Resume and Overwrite pick the matching open
        /// mode, and OverwriteConflicting deletes the local element and stops without downloading.
        /// Completion is reported only when the file or folder step ends without stopping.
        /// </summary>
        protected override void TrySingleTransfer()
        {
            try
            {
                FileSystemInfo localElement = this.GetElementOnLocalDrive();
                string localPathToElement = localElement.FullName;

                ApproachToLocalFileOnDownload approach = this.CheckApproachToLocalElement(localElement);

                if (this.RemoteElement.RemoteStatus == RemoteElementType.File)
                {
                    DownloadActionFileOpenMode m;
                    switch (approach)
                    {
                        case ApproachToLocalFileOnDownload.Cancel:
                            Stop();
                            return;
                        case ApproachToLocalFileOnDownload.Resume:
                            m = DownloadActionFileOpenMode.Resume;
                            break;
                        case ApproachToLocalFileOnDownload.Overwrite:
                            m = DownloadActionFileOpenMode.Overwrite;
                            break;
                        case ApproachToLocalFileOnDownload.OverwriteConflicting:
                            localElement.Delete();
                            Stop();
                            return;
                        default:
                            throw new InvalidOperationException();
                    }
                    this.CurrentlyProcessedRSyncAction = this.CreateDownloadFileRemoteAction(
                            this.RemoteElement.RemoteId,
                            localPathToElement,
                            m,
                            this.RemoteElement.Encryption);

                    this.PerformRSyncAction();
                    // Runs after the action, so the file writes made by the download do not
                    // replace the restored modification time.
                    this.UpdateFileInfo(localPathToElement);
                }
                else
                {
                    // A false result from the subclass means the folder was not downloaded, and
                    // the task is stopped instead of completed.
                    if (!DownloadFolder(localPathToElement, approach))
                    {
                        Stop();
                        return;
                    }
                }

                this.OnCompletedSuccessfully();
            }
            catch (DownloadedFileDeletionException deletionException)
            {
                // A failed deletion of a downloaded file is logged and ends the task abnormally
                // instead of propagating.
                this._logger.Error(deletionException);
                this.OnCompletedAbnormally();
            }
            catch (Exception e)
            {
                // Any other failure is recorded in LastException and rethrown with its original
                // stack trace.
                this.LastException = e;
                throw;
            }
        }

        /// <summary>
        /// Returns the existing file or directory at the local path. When nothing exists yet, it
        /// picks FileInfo or DirectoryInfo from the remote type, and it returns null for any other
        /// remote type, which DoCheckApproachToLocalElement then rejects with
        /// ArgumentNullException.
        /// </summary>
        protected FileSystemInfo GetElementOnLocalDrive()
        {
            string localPath = this.LocalPath.FullPath;
            bool localFile = File.Exists(localPath);
            if (localFile)
                return new FileInfo(localPath);
            else if (Directory.Exists(localPath))
                return new DirectoryInfo(localPath);
            else
            {
                // Neither folder nor file exists.
                FileSystemInfo result = null;
                if (this.RemoteElement.RemoteStatus == RemoteElementType.File)
                    result = new FileInfo(localPath);
                else if (this.RemoteElement.RemoteStatus == RemoteElementType.Folder)
                    result = new DirectoryInfo(localPath);

                return result;
            }
        }

        protected virtual ApproachToLocalFileOnDownload CheckApproachToLocalElement(FileSystemInfo localElement)
        {
           // The result is cached whatever it is, including Cancel, so every later attempt follows
           // the same decision.
           var result = this.DoCheckApproachToLocalElement(localElement);
           this._lastChosenApproachToFile = result;
           return result;
        }

        private ApproachToLocalFileOnDownload DoCheckApproachToLocalElement(FileSystemInfo localElement)
        {
            if (localElement == null)
                throw new ArgumentNullException("localElement");

            if (this._lastChosenApproachToFile != null)
            {
                // For edge effects, when current remote element is deleted after user decision and next the same local path
                // is reused by the new remote element, we want the behavior to be deterministic.
                // Use of _lastChosenApproachToFile saves impediments in this matter.
                if (this._lastChosenApproachToFile.Value == ApproachToLocalFileOnDownload.Overwrite)
                    return ApproachToLocalFileOnDownload.Resume;
                else
                    return this._lastChosenApproachToFile.Value;
            }

            bool localIsFile = (localElement is FileInfo);
            bool remoteIsFile = this.RemoteElement.RemoteStatus == RemoteElementType.File;

            // A local file where a folder is expected, or the reverse, is never overwritten. The
            // matching exception is built and logged but not thrown, and Cancel is returned.
            if (localElement.Exists && !(localIsFile == remoteIsFile))
            {
                // In this case overwrite is not provided.
                Exception toBeThrown;
                if (localIsFile)
                    toBeThrown = new CoreStructure.HighLevel.Exceptions.FileWithDirectoryOverwriteAttemptException(localElement.FullName, this.LocalPath.FullPath);
                else
                    toBeThrown = new CoreStructure.HighLevel.Exceptions.DirectoryWithFileOverwriteAttemptException(localElement.FullName, this.LocalPath.FullPath);

                this._logger.Error(toBeThrown);
                return ApproachToLocalFileOnDownload.Cancel;
            }

            if (remoteIsFile)
                // Both are files, overwrite check for files:
                return this._downloadOverwriteDecisionProvider.CheckApproachToLocalFile(localElement);
            else
                // Both are folders, overwrite check for folders:
                return this._downloadOverwriteDecisionProvider.CheckApproachToLocalFolder(localElement);
        }

        /// <summary>
        /// Applies the remote element's modification time when one is known, then always copies its
        /// attributes onto the local file.
        /// </summary>
        protected virtual void UpdateFileInfo(string localPathToElement)
        {
            if (this.RemoteElement.LocalModificationDate != null)
                File.SetLastWriteTime(localPathToElement, this.RemoteElement.LocalModificationDate.Value);

            var localInfo = new FileInfo(localPathToElement);
            localInfo.Attributes = this.RemoteElement.Attributes;
        }

        protected abstract bool DownloadFolder(string localPathToElement, ApproachToLocalFileOnDownload approach);

        protected ISimplifiedUserQueriesFacade FileSystem
        {
            get
            {
                return this._fileSystem;
            }
        }

        protected override bool UserCancelled
        {
            get
            {
                // Cancellation comes from the decision provider, the same object that answers the
                // overwrite questions.
                return this._downloadOverwriteDecisionProvider.UserCancelled;
            }
        }

        /// <summary>
        /// Folder counterpart of UpdateFileInfo; it is static, so it works on any folder path
        /// paired with its remote element.
        /// </summary>
        protected static void SetDirectoryParameters(string localPathToElement, RemoteElementInformation remoteElement)
        {
            if (remoteElement.LocalModificationDate != null)
                Directory.SetLastWriteTime(localPathToElement, remoteElement.LocalModificationDate.Value);

            var localInfo = new DirectoryInfo(localPathToElement);
            localInfo.Attributes = remoteElement.Attributes;
        }

        protected abstract IRemoteAction CreateDownloadFileRemoteAction(
            long databaseId,
            string localPathToElement,
            DownloadActionFileOpenMode mode,
            EncryptionType encryptionType);
        

        #region ITransferTask Members

        /// <summary>
        /// Explicit interface implementation that exposes the protected-set LastException through
        /// ITransferTask.
        /// </summary>
        Exception ITransferTask.LastException
        {
            get { return this.LastException; }
        }


        #endregion
    }
}
