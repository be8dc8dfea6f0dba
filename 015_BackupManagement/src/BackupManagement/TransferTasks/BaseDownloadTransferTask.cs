using System;
using System.IO;
using Helpers;
using Helpers.Enums;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;
using CoreStructure.RemoteCommunication;
using CoreStructure.HighLevel.Exceptions;
using RsyncCommunication.Exceptions;
using CoreStructure.RemoteCommunication.Rsync;
using NLog;
using TransferGroupsComponents;

namespace BackupManagement.TransferTasks
{
    /// <summary>
    /// Base class for classes trasferring a file or a directory from remote server to the local machine.
    /// </summary>
    internal abstract class BaseDownloadTransferTask : RsyncTransferTask, IDownloadTransferTask
    {
        #region Private members

        private readonly IDownloadOverwriteDecisionProvider _downloadOverwriteDecisionProvider;

        #endregion

        #region Protected members

        /// <summary>
        /// Downloads a remote directory; to be called from <see cref="TrySingleTransfer"/>.
        /// </summary>
        /// <param name="localPathToElement">The local path to element.</param>
        /// <param name="approach">The approach to the local element.</param>
        /// <returns>False if download was cancelled by user, True if it was otherwise finished.</returns>
        protected abstract bool DownloadFolder(string localPathToElement, 
            ApproachToLocalFileOnDownload approach);

        protected abstract IRemoteAction CreateDownloadFileRemoteAction(long databaseId, string localPathToElement,
            DownloadActionFileOpenMode mode, CoreStructure.FunctionalSubsystems.Crypt.EncryptionType encryptionType);

        #endregion

        #region RsyncTransferTask Members

        /// <summary>
        /// Tokens make no sense for downloads, so this property is not supported.
        /// </summary>
        /// <exception cref="System.NotSupportedException"></exception>
        public override ITransferToken Token
        {
            get
            {
                throw new NotSupportedException("Tokens not supported for downloads!");
            }
        }

        /// <summary>
        /// Since no change is executed on the remote file system, we can reasonably expect to continue
        /// the session uninterrupted. Therefore, new session is not neccessary - return false.
        /// </summary>
        public override bool NeedsNewSession
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Performs a single attempt at downloading a file or a directory.
        /// </summary>
        protected override void TrySingleTransfer()
        {
            try
            {
                // A path that does not exist yet still yields a FileInfo or DirectoryInfo matching
                // the remote type; the result is null only when the remote element is neither file
                // nor folder, and the approach check then throws ArgumentNullException.
                var localElement = GetElementOnLocalDrive();
                string localPathToElement = localElement.FullName;
                // The approach is decided before branching on file or folder, so folders get the
                // same mismatch check and reuse of the earlier decision.
                var approach = CheckApproachToLocalElement(localElement);
                if (RemoteElement.RemoteStatus == RemoteElementType.File)
                {
                    DownloadActionFileOpenMode mode;
                    switch (approach)
                    {
                        case ApproachToLocalFileOnDownload.Overwrite:
                            mode = DownloadActionFileOpenMode.CreateOrOverwrite;
                            break;
                        case ApproachToLocalFileOnDownload.Resume:
                            mode = DownloadActionFileOpenMode.OpenExisting;
                            break;
                        case ApproachToLocalFileOnDownload.DeleteAndQuit:
                            // Deleting and stopping leaves the restart to a later attempt; the
                            // next check then sees DeleteAndQuit again and repeats
                            // the deletion.
                            localElement.Delete();
                            Stop();
                            return;
                        case ApproachToLocalFileOnDownload.LeaveUnmodified:
                            Stop();
                            return;
                        default:
                            throw new InvalidOperationException();
                    }
                    CurrentlyProcessedRSyncAction = CreateDownloadFileRemoteAction(RemoteElement.RemoteId, localPathToElement, mode, RemoteElement.Encryption);
                    PerformRSyncAction();
                    // Timestamps and attributes are applied only after the transfer finishes,
                    // because writing the file would move the last write time again.
                    UpdateFileInfo(localPathToElement);
                }
                else
                {
                    // DownloadFolder returns false only when the user cancelled, so the task stops
                    // without being reported as completed.
                    if (!DownloadFolder(localPathToElement, approach)) //operation cancelled
                    {
                        Stop();
                        return;
                    }
                }

                OnCompletedSuccessfully();
            }
            catch (DownloadedFileDeletionException c)
            {
                //this means the there is local version of the file
                //we can operate without
                _logger.Error(c);
                OnCompletedAbnormally();
            }
            catch (Exception e)
            {
                // The exception is kept so callers can inspect it through
                // ITransferTask.LastException, then rethrown for the retry logic in the base
                // class.
                LastException = e;
                throw;
            }
        }

        protected override bool UserCancelled => _downloadOverwriteDecisionProvider.UserCancelled;

        Exception ITransferTask.LastException => LastException;
        #endregion

        #region Public Members

        public BaseDownloadTransferTask(IBardLocalPath localTargetPath, RemoteElementInformation remoteElement,
            IDownloadOverwriteDecisionProvider downloadOverwriteDecisionProvider,
            ISimplifiedUserQueriesFacade fileSystem, IInternetConnectionChronServant retryManager, ISynchronizationDatabaseHandlesManager dbManager, 
            TransferAction action, int trialNumber, TransferGroupsComponents.IUploadTasksStatistics statistics, ILoggedUserContext context, ILogger logger)
            : base(localTargetPath, remoteElement, action, retryManager, dbManager, statistics, context, trialNumber, 
                  RsyncCommunication.TransferRates.GlobalTransferRates.Download, logger, null, fileSystem)
        {
            _downloadOverwriteDecisionProvider = downloadOverwriteDecisionProvider;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Returns the existing local element if one is there, whatever its type, so the type
        /// mismatch can be detected later.
        /// </summary>
        protected FileSystemInfo GetElementOnLocalDrive()
        {
            string localFilePath = LocalPath.FullPath;
            if (File.Exists(localFilePath))
                return new FileInfo(localFilePath);
            else if (Directory.Exists(localFilePath))
                return new DirectoryInfo(localFilePath);
            else
            {
                FileSystemInfo localFileSystemInfo = null;
                if (RemoteElement.RemoteStatus == RemoteElementType.File)
                    localFileSystemInfo = new FileInfo(localFilePath);
                else if (RemoteElement.RemoteStatus == RemoteElementType.Directory)
                    localFileSystemInfo = new DirectoryInfo(localFilePath);
                return localFileSystemInfo;
            }
        }

        /// <summary>
        /// Remembers the decision across attempts so the user is asked only once per task.
        /// </summary>
        private ApproachToLocalFileOnDownload? _lastChosenApproachToFile = null;

        /// <summary>
        /// Every decision is stored, including one reused from an earlier attempt, so later
        /// attempts keep seeing it.
        /// </summary>
        protected virtual ApproachToLocalFileOnDownload CheckApproachToLocalElement(FileSystemInfo localElement)
        {
            ApproachToLocalFileOnDownload approach = DoCheckApproachToLocalElement(localElement);
            _lastChosenApproachToFile = approach;
            return approach;
        }

        private ApproachToLocalFileOnDownload DoCheckApproachToLocalElement(FileSystemInfo localElement)
        {
            if (localElement == null)
            {
                throw new ArgumentNullException("localElement");
            }
            // A remembered decision wins over both the type check and the provider, so the user is
            // not asked again.
            if (_lastChosenApproachToFile != null)
            {
                if (_lastChosenApproachToFile == ApproachToLocalFileOnDownload.Overwrite)
                {
                    // An earlier overwrite means the file on disk is our own partial download, so
                    // a retry continues it instead of starting over.
                    return ApproachToLocalFileOnDownload.Resume; //automatic resume if file found on local drive and previous chosen approach is overwrite
                                                                 //note we do not apply the same for DeleteAndQuit, because then the user has already seen the options and confirmed choice - we assume
                                                                 //in later similar cases it is okay to assume the user would reach the same decision
                }
                return _lastChosenApproachToFile.Value; //reuse last chosen approach
            }
            bool localElementIsFile = localElement is FileInfo;
            bool remoteElementIsFile = RemoteElement.RemoteStatus == RemoteElementType.File;
            // A file may not replace a folder or a folder a file; the clash is only logged and the
            // task stops rather than failing.
            if (localElement.Exists && !(localElementIsFile == remoteElementIsFile))
            {
                Exception e;
                if (localElementIsFile)
                {
                    e = new FileWithDirectoryOverwriteAttemptException(localElement.FullName, LocalPath.FullPath);
                }
                else
                {
                    e = new DirectoryWithFileOverwriteAttemptException(localElement.FullName, LocalPath.FullPath);
                }
                _logger.Error(e);
                return ApproachToLocalFileOnDownload.LeaveUnmodified;
            }
            // The decision provider is called only for a first decision where local and remote
            // types match or nothing exists locally.
            return remoteElementIsFile ? _downloadOverwriteDecisionProvider.CheckApproachToLocalFile(localElement) : _downloadOverwriteDecisionProvider.CheckApproachToLocalFolder(localElement);
        }

        protected virtual void UpdateFileInfo(string localPathToElement)
        {
            // Without a stored modification date the write time stays at the download time.
            if (RemoteElement.LocalModificationDate.HasValue)
            {
                File.SetLastWriteTime(localPathToElement, RemoteElement.LocalModificationDate.Value);
            }
              var info = new FileInfo(localPathToElement);
              // Attributes are set last, since a read-only attribute set earlier could block
              // setting the write time.
              info.Attributes = RemoteElement.Attributes;
        }

        /// <summary>
        /// Static so folder downloads can apply a remote element's metadata to any directory they
        /// create.
        /// </summary>
        protected static void SetDirectoryParameters(string localPathToElement, RemoteElementInformation remoteElement)
        {
            if (remoteElement.LocalModificationDate.HasValue)
            {
                Directory.SetLastWriteTime(localPathToElement, remoteElement.LocalModificationDate.Value);
            }
            var info = new DirectoryInfo(localPathToElement);
            info.Attributes = remoteElement.Attributes;
        }

        #endregion
    }
}
