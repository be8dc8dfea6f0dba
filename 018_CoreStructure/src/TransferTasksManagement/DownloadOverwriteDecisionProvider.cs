/*
 * Decides how a download treats a local file or folder that may already exist. A decision chosen
 * for all items overrides everything else. Otherwise new items are created, and existing ones go
 * to a confirmation step. In crash recovery the first checked item is handled separately, and the
 * first call uses up that first-item flag. File and folder checks share one method and differ only
 * in the directory flag.
 */
using System;
using System.IO;

using CoreStructure.RemoteCommunication;

namespace CoreStructure.TransferTasksManagement
{
    public class DownloadOverwriteDecisionProvider : IDownloadOverwriteDecisionProvider
    {
        private enum SelectedActionForAll
        {
            NotSelected,
            Cancel,
            RecoverAllNew,
            RecoverAllWithOverwriting
        }

        /// <summary>
        /// Set once. When it is true, _isFirstTaskInCrashRecovery also starts true.
        /// </summary>
        private readonly bool _isCrashRecovery;
        private bool _isFirstTaskInCrashRecovery;
        private SelectedActionForAll _actionForAll;

        public DownloadOverwriteDecisionProvider(bool isCrashRecovery)
        {
            _isCrashRecovery = isCrashRecovery;
            _isFirstTaskInCrashRecovery = isCrashRecovery;
        }

        public ApproachToLocalFileOnDownload CheckApproachToLocalFile(FileSystemInfo localElementInfo)
            => CheckApproachToLocalElement(localElementInfo, false);

        public ApproachToLocalFileOnDownload CheckApproachToLocalFolder(FileSystemInfo localElementInfo)
            => CheckApproachToLocalElement(localElementInfo, true);

        public bool UserCancelled => _actionForAll == SelectedActionForAll.Cancel;

        private ApproachToLocalFileOnDownload CheckApproachToLocalElement(FileSystemInfo localElementInfo, bool isDirectory)
        {
            // Throws before any state changes, so a null argument does not use up the first-item
            // flag.
            if (localElementInfo == null)
            {
                throw new ArgumentNullException(nameof(localElementInfo));
            }

            if (_actionForAll == SelectedActionForAll.Cancel)
            {
                return
                    ApproachToLocalFileOnDownload.LeaveUnmodified;
            }

            // Existing items are overwritten and missing ones are created.
            if (_actionForAll == SelectedActionForAll.RecoverAllWithOverwriting)
            {
                return localElementInfo.Exists
                    ? ApproachToLocalFileOnDownload.Overwrite
                    : ApproachToLocalFileOnDownload.CreateNew;
            }

            // Creates a new item even when the local item already exists.
            if (_actionForAll == SelectedActionForAll.RecoverAllNew)
            {
                return ApproachToLocalFileOnDownload.CreateNew;
            }

            if (!_isCrashRecovery)
            {
                return localElementInfo.Exists
                    ? AskForPermissionToDownloadAndOverwrite(localElementInfo)
                    : ApproachToLocalFileOnDownload.CreateNew;
            }

            // Read and cleared before branching, so only the very first call in crash recovery
            // sees true, whatever the item's type or existence.
            var firstFile = _isFirstTaskInCrashRecovery;
            _isFirstTaskInCrashRecovery = false;

            // On the first call, an existing file goes to AskForActionOnRevivalFirstInQueue. An
            // existing folder, or any later existing item, goes to
            // AskForPermissionToDownloadAndOverwrite. A missing item goes to
            // AskForPermissionToReviveDownload.
            return localElementInfo.Exists
                ? ((!firstFile) || isDirectory)
                    ? AskForPermissionToDownloadAndOverwrite(localElementInfo)
                    : AskForActionOnRevivalFirstInQueue(localElementInfo)
                : AskForPermissionToReviveDownload(localElementInfo);
        }


        /// <summary>
        /// Returns LeaveUnmodified for every input.
        /// </summary>
        private ApproachToLocalFileOnDownload AskForActionOnRevivalFirstInQueue(FileSystemInfo localElementInfo)
        {
            return ApproachToLocalFileOnDownload.LeaveUnmodified;
        }

        /// <summary>
        /// Returns LeaveUnmodified for every input.
        /// </summary>
        private ApproachToLocalFileOnDownload AskForPermissionToReviveDownload(FileSystemInfo localElementInfo)
        {
            return ApproachToLocalFileOnDownload.LeaveUnmodified;
        }


        /// <summary>
        /// Returns LeaveUnmodified for every input.
        /// </summary>
        private ApproachToLocalFileOnDownload AskForPermissionToDownloadAndOverwrite(FileSystemInfo localElementInfo)
        {
            return
                ApproachToLocalFileOnDownload.LeaveUnmodified;
        }
    }
}
