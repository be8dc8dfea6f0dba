/*
 * Crash recovery record for a commit that ended in a conflict. It keeps the original local path,
 * the local path of the conflicting copy, the temporary file that copy is built in, and the new
 * remote path. Configuration and synchronization manager are not serialized and must be supplied
 * through Initialize after construction or deserialization. Recover only hands the record to the
 * synchronization manager. RecoverFinally then inspects the remote element: a damaged element is
 * removed and the commit retried, otherwise the local copy is completed, registered in the
 * database and the original file's date restored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BaseStructures;
using CoreStructure.CrashRecovery;
using CoreStructure.FunctionalSubsystems.CachedFileSystem;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Actions.Remove;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.TransferTasksManagement.TransferTaskRestore;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;

namespace LorvaRex.TransferTasksResore 
{
    [Serializable]
    [CrashRecoveryCycle(RecoveryCycleTypes = CrashRecoveryCycleType.AfterRestart)]
    public class CommitConflictRecoveryInfo: 
        ICommitConflictedTransferTaskRecoveryInfo, 
        IUploadTransferTaskRecoveryInfo
    {
        IBardVisualRemotePath _newRemotePath;
        bool _encryption;
        bool _forceVSS;
        bool _compressPackages;
        /// <summary>
        /// Last write time of the original local file when the conflict was recorded.
        /// RevertOriginalFile compares against it for exact equality.
        /// </summary>
        DateTime _originalModificationTime;

        [NonSerialized]
        ISynchronizationManager _synchronizationManager;

        [NonSerialized]
        IBardRecoveryConfiguration _configuration;

        public Guid TransferGroup { get; set; }
        public IBardLocalPath LocalPath { get; private set; }
        public IBardVisualRemotePath RemotePath { get; private set; }
        public TransferAction Action { get; private set; }

        public IBardLocalPath NewPath { get; private set; }
        /// <summary>
        /// Holds the conflicting copy before it is moved onto NewPath. The move happens only once
        /// its length equals the remote file size.
        /// </summary>
        public IBardLocalPath TmpPath { get; private set; }

        
        /// <summary>
        /// Everything is copied out of the task here, so task.TransferGroup and
        /// task.RemoteFileDescription must be non-null.
        /// </summary>
        public CommitConflictRecoveryInfo(IUploadTransferTask task, IBardLocalPath newPath, IBardLocalPath tmpPath, IBardVisualRemotePath newRemotePath,
                                          DateTime originalModificationTime, bool forceVSS)
        {
            LocalPath = task.LocalPath;
            NewPath = newPath;
            TmpPath = tmpPath;
            Action = task.Action;
            TransferGroup = task.TransferGroup.TransferGroupId;

            _newRemotePath = newRemotePath;
            _originalModificationTime = originalModificationTime;
            _encryption = task.RemoteFileDescription.IsEncrypted;
            _compressPackages = task.RemoteFileDescription.CompressPackages;
            _forceVSS = forceVSS;
        }


        /// <summary>
        /// Must run before Recover or RecoverFinally, because both fields are NonSerialized and are
        /// null after deserialization.
        /// </summary>
        public void Initialize(IBardRecoveryConfiguration configuration, ISynchronizationManager syncManager)
        {
            _configuration = configuration;
            _synchronizationManager = syncManager;
        }

        public void RecoverFinally(ICrashRecoveryInfoHandle crashRecoveryHandle)
        {
            // If no handle is found for the new remote path, the whole block is skipped and no
            // local file or database entry is touched.
            using (IFileSystemHandle newFileSystemHandle = _configuration.UserQueriesFacade.GetFileSystemHandle(_newRemotePath))
            {
                if (newFileSystemHandle != null)
                {
                    var tmpFile = new FileInfo(TmpPath.FullPath);
                    var newFile = new FileInfo(NewPath.FullPath);

                    IFileSystemElement newFSElement = newFileSystemHandle.GetElement();
                    IElementDescriptor descriptor = newFSElement.GetDescriptor();

                    // A damaged remote element is deleted by its database id. A missing id becomes
                    // 0 through GetValueOrDefault, so a remove for id 0 is sent. Both local copies
                    // are then deleted and the record is handed back to TryRecover, and the return
                    // skips the completion steps below.
                    if (descriptor.IsDamaged)
                    {
                        IActionsAbstractFactory factory = _configuration.ActionsAbstractFactory;
                        IRemoveAction removeAction = factory.CreateRemoveAction(new List<long> { newFSElement.DatabaseId.GetValueOrDefault() });


                        // A dedicated no-timeout session is opened just for this removal. It is
                        // disposed before the local files are deleted.
                        using (IRemoteActionSession session = _configuration.RsyncConnector.CreateNoTimeoutSingleActionSession())
                        {
                            session.PerformAction(removeAction);
                        }

                        Delete(tmpFile);
                        Delete(newFile);
                        _synchronizationManager.TryRecover(this, crashRecoveryHandle);
                        return;
                    }

                    if (tmpFile.Exists)
                    {
                        // Completion happens only when sizes match. For example, with a remote
                        // size of 4096 and a temp file of 4096 bytes, NewPath is cleared first
                        // because FileInfo.MoveTo throws when the target exists. With a 3000-byte
                        // temp file nothing is changed.
                        if (descriptor.FileSize == tmpFile.Length)
                        {
                            Delete(newFile);
                            tmpFile.MoveTo(NewPath.FullPath);
                            AddDatabaseInfo();
                            RevertOriginalFile();
                        }
                    }
                    else if (newFile.Exists)
                    {
                        // The move already happened before the crash. The database entry is added
                        // only if it is missing, so an entry written earlier is not added twice.
                        if (!_configuration.SynchronizationDatabase.FileExistsInDatabase(NewPath))
                        {
                            AddDatabaseInfo();
                        }
                        RevertOriginalFile();
                    }
                }
            }
        }

        /// <summary>
        /// Throws if Initialize was not called. Otherwise it delegates to TryRecover and returns
        /// DoNothing instead of a finished or failed result.
        /// </summary>
        public BehaviourAfterRecovery Recover(ICrashRecoveryInfoHandle crashRecoveryHandle)
        {
            if (_configuration == null || _synchronizationManager == null)
            {
                throw new NullReferenceException("CommitConflictRecoveryInfo was not properly initialized");
            }
            _synchronizationManager.TryRecover(this, crashRecoveryHandle);
            return BehaviourAfterRecovery.DoNothing;
        }

        private void AddDatabaseInfo()
        {
            // Reads status and last write time of NewPath through a connection created for that
            // path. The entry is then registered as a non-root synchronization item with no last
            // transfer status, and its revision is set to 1.
            var serverItemStatistics = _configuration.AccessManager.CreateConnection(NewPath).GetInfo(NewPath);

            _configuration.SynchronizationDatabase.AddToSynchronizationAsNonRoot(NewPath, serverItemStatistics.Status, LastTransferStatus.None, serverItemStatistics.LastWriteTime);
            _configuration.SynchronizationDatabase.UpdateRevision(NewPath, 1);
        }

        private void RevertOriginalFile()
        {
            var currentFile = new FileInfo(LocalPath.FullPath);
            // The database date is restored only if the original file still has exactly the
            // recorded last write time. Any other value leaves the database untouched.
            if (currentFile.LastWriteTime == _originalModificationTime)
            {
                _configuration.SynchronizationDatabase.UpdateModificationDate(LocalPath, _originalModificationTime);
            }
        }

        private void Delete(FileInfo file)
        {
            // A missing file is not an error here, so repeated recovery runs can call this safely
            // on already deleted copies.
            if (file.Exists)
            {
                file.Delete();
            }
        }

        public override string ToString()
        {
            return $"CommitConflictRecoveryInfo [OriginalPath = {LocalPath}, NewPath = {NewPath}, " +
                   $"TmpPath = {TmpPath}, NewRemotePath = {_newRemotePath}]";
        }

        public void Dispose() {}
    }
}
