/*
 * Base for serializable recovery records of transfer tasks. It holds the local path, remote path,
 * action and trial number fixed at construction. It turns a subclass's boolean RecoverInternal
 * result into a recovery behaviour. The tasks manager is not serialized and is set by subclasses
 * through InitializeTask after construction or deserialization.
 */
using CoreStructure.CrashRecovery;
using CoreStructure.TransferTasksManagement;
using CoreStructure.TransferTasksManagement.TransferTaskRestore;
using System;
using System.Runtime.Serialization;
using GarraNia.Paths;

namespace LorvaRex.TransferTasksResore 
{
    [Serializable]
    public abstract class TransferTaskRecoveryInfo : ITransferTaskRecoveryInfo
    {
        private readonly IBardLocalPath _localPath;
        private readonly IBardVisualRemotePath _remotePath;
        private readonly TransferAction _action;

        [NonSerialized]
        private ITransferTasksManager _tasksManager;

        /// <summary>
        /// Marked optional so records serialized without this field still deserialize. In that case
        /// the trial number reads as 0.
        /// </summary>
        [OptionalField]
        private readonly int _trialNumber;

        public IBardLocalPath LocalPath { get { return _localPath; } }
        public IBardVisualRemotePath RemotePath { get { return _remotePath; } }
        public TransferAction Action { get { return _action; } }
        protected ITransferTasksManager TasksManager { get { return _tasksManager; } }

        public int TrialNumber { get { return _trialNumber; } }

        protected TransferTaskRecoveryInfo(
            IBardLocalPath localPath,
            IBardVisualRemotePath remotePath, 
            TransferAction action,
            int trialNumber)
        {
            // Only the two paths are checked. The action and the trial number are accepted as
            // given, including zero or negative trial numbers.
            if (localPath == null) throw new ArgumentNullException(nameof(localPath));
            if (remotePath == null) throw new ArgumentNullException(nameof(remotePath));

            _localPath = localPath;
            _remotePath = remotePath;
            _action = action;
            _trialNumber = trialNumber;
        }

        protected void InitializeTask(ITransferTasksManager tasksManager)
        {
            _tasksManager = tasksManager;
        }

        protected abstract bool RecoverInternal(ICrashRecoveryInfoHandle crashRecoveryHandle);

        public BehaviourAfterRecovery Recover(ICrashRecoveryInfoHandle crashRecoveryHandle)
        {
            // True becomes RaiseRecoveryFinishedInformation and false becomes
            // RaiseRecoveryFailedInformation. There is no third outcome at this level.
            return RecoverInternal(crashRecoveryHandle) ?
                       BehaviourAfterRecovery.RaiseRecoveryFinishedInformation :
                       BehaviourAfterRecovery.RaiseRecoveryFailedInformation;
        }

        /// <summary>
        /// Holds no disposable resources, so disposal does nothing.
        /// </summary>
        public void Dispose() {}
    }
}
