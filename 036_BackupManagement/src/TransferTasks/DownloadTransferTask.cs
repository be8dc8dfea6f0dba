/*
 * Downloads a remote element into a local path. The injected actions factory builds the file
 * download action, and folders are handled by creating them on disk. The shared download flow
 * comes from the base class. This type supplies only the remote action and the folder step, and it
 * never produces crash recovery data.
 */
using System;
using System.IO;
using BackupManagement.Exceptions;
using BackupManagement.TransferTasks.TransferProblemsSolving;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Exceptions;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.TransferTasksManagement;
using Helpers;
using GarraNia.Paths;
using NLog;
using RsyncCommunication.TransferRates;
using TransferGroupsComponents;

namespace BackupManagement.TransferTasks {
    internal class DownloadTransferTask : BaseDownloadTransferTask {
        private IActionsAbstractFactory _actionsFactory;
        /// <summary>
        /// Size is read from the remote element each time, and SizeOnCreation reuses it, so both
        /// follow the remote description rather than any local file.
        /// </summary>
        public override long Size => RemoteElement.Size;
        public override long SizeOnCreation => Size;

        public DownloadTransferTask(RemoteElementInformation remoteElement, CymeVelLocalPath localTargetPath, IDownloadOverwriteDecisionProvider downloadOverwriteDecisionProvider,
            ISimplifiedUserQueriesFacade fileSystem, IInternetConnectionChronServant retryManager, ISynchronizationDatabaseHandlesManager dbManager, TransferAction action, int trialNumber,
            IActionsAbstractFactory actionsFactory, IUploadTasksStatistics statistics, ILoggedUserContext context, NLog.ILogger logger)
                : base(localTargetPath, remoteElement, downloadOverwriteDecisionProvider, fileSystem, retryManager, dbManager, action, trialNumber, statistics, context, logger) {
            _actionsFactory = actionsFactory;
        }

        protected override IRemoteAction CreateDownloadFileRemoteAction(long databaseId, string localPathToElement, DownloadActionFileOpenMode mode, EncryptionType encryptionType) =>
            _actionsFactory.CreateDownloadRemoteAction(databaseId, localPathToElement, mode, encryptionType);

        /// <summary>
        /// Returns true only once the local directory exists and its parameters have been copied
        /// from the remote element. FileLocal returns false without touching the disk.
        /// Directory.CreateDirectory does nothing when the folder already exists, so FolderLocal
        /// and Download behave alike. Stop is rejected, and an unknown value throws with the value
        /// in the message.
        /// </summary>
        protected override bool DownloadFolder(string localPathToElement, ApproachToLocalFileOnDownload approach) {
            switch (approach) {
                case ApproachToLocalFileOnDownload.FileLocal:
                    return false;
                case ApproachToLocalFileOnDownload.FolderLocal:
                    Directory.CreateDirectory(localPathToElement);
                    break;
                case ApproachToLocalFileOnDownload.Download:
                    Directory.CreateDirectory(localPathToElement);
                    break;
                case ApproachToLocalFileOnDownload.Stop:
                    throw new NotSupportedException();
                default:
                    throw new InvalidOperationException($"{approach}");
            }

            SetDirectoryParameters(localPathToElement, RemoteElement);
            return true;
        }

        #region CrashRecovery

        /// <summary>
        /// This task has no recovery data, so this call always throws.
        /// </summary>
        public override CoreStructure.CrashRecovery.ICrashRecoveryInfo CreateNewRecoveryInfo() {
            throw new InvalidOperationException();
        }

        #endregion
    }
}
