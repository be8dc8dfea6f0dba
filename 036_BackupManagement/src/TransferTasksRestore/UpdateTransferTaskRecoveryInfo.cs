/*
 * Recovery record for an interrupted file update. On recovery it removes the temporary file, and
 * also the local file if this was the first update, then returns NotifyUsage. It holds only two
 * paths and a flag, so Dispose has nothing to release.
 */
using System;
using System.IO;
using CoreStructure.CrashRecovery;
using CoreStructure.TransferTasksManagement.TransferTaskRestore;
using GarraNia.Paths;

namespace BackupManagement.TransferTasksRestore
{
    [Serializable]
    [CrashRecoveryCycle(RecoveryCycleTypes = CrashRecoveryCycleType.MountExecute | CrashRecoveryCycleType.Unmount)]
    public class UpdateTransferTaskRecoveryInfo :
        IUpdateTransferTaskRecoveryInfo
    {
        public IBardLocalPath TmpPath { get; private set; }
        public IBardLocalPath LocalPath { get; private set; }
        public bool IsFirstUpdate { get; private set; }

        public UpdateTransferTaskRecoveryInfo(bool isFirstUpdate, IBardLocalPath localPath, IBardLocalPath tmpPath)
        {
            IsFirstUpdate = isFirstUpdate;
            this.LocalPath = localPath;
            this.TmpPath = tmpPath;
        }

        public BehaviourAfterRecovery Recover(ICrashRecoveryInfoHandle crashRecoveryHandle)
        {
            // When IsFirstUpdate is false the local file is kept and only the temporary file is
            // removed.
            if (IsFirstUpdate)
                Delete(this.LocalPath);
            Delete(this.TmpPath);
            return BehaviourAfterRecovery.NotifyUsage;
        }

        /// <summary>
        /// A missing file is skipped, so running recovery twice does not fail on files already
        /// gone. FileInfo.Delete can still throw, for example when the file is in use.
        /// </summary>
        public void Delete(IBardLocalPath path)
        {
            FileInfo fi = new FileInfo(path.FullPath);
            if (fi.Exists)
                fi.Delete();
        }

        public void Dispose()
        {
        }
    }
}
