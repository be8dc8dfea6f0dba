/*
 * Recovery record for an upload commit, registered for the MountExecute and Unmount crash-recovery
 * cycles. On top of the base upload settings it serializes the upload group's Guid and a forceVSS
 * flag. The tasks factory, synchronization manager and source manager are not serialized. After
 * loading, InitializeTask must be called to restore them together with the base references.
 * RecoverInternal returns false without using any of them.
 */
using System;
using System.Runtime.Serialization;
using CoreStructure.CrashRecovery;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.TransferTasksManagement;
using CoreStructure.TransferTasksManagement.TransferTaskRestore;
using TransferGroupsComponents;

namespace BackupManagement.TransferTasksRestore
{
    [Serializable]
    [CrashRecoveryCycle(RecoveryCycleTypes = CrashRecoveryCycleType.MountExecute | CrashRecoveryCycleType.Unmount)]
    public class CommitTransferTaskRecoveryInfo :
        BaseUploadTransferTaskRecoveryInfo,
        IUploadTransferTaskRecoveryInfo
    {
        /// <summary>
        /// Records saved without this field load with Guid.Empty here, and without the next one
        /// with forceVSS false.
        /// </summary>
        [OptionalField]
        private Guid _uploadTransferGroupGuid;

        [OptionalField]
        private bool _forceVSS;

        [NonSerialized]
        private ITransferTasksFactory _tasksFactory;

        [NonSerialized]
        private ISynchronizationManager _synchronizationManager;

        [NonSerialized]
        private ISourceAccessManager _sourceManager;

        public Guid TransferGroup
        {
            get { return _uploadTransferGroupGuid; }
            set { _uploadTransferGroupGuid = value; }
        }

        public CommitTransferTaskRecoveryInfo(IUploadTransferTask task, Guid uploadGroupGuid, bool forceVSS):
            base(task)
        {
            _uploadTransferGroupGuid = uploadGroupGuid;
            _forceVSS = forceVSS;
        }

        /// <summary>
        /// Calls the base overload first so the tasks manager, decision provider and token are set,
        /// then stores this class's own references.
        /// </summary>
        public void InitializeTask(ISourceAccessManager sourceManager, ITransferTasksFactory tasksFactory, ITransferTasksManager tasksManager, IUploadTasksStatistics statistics, IUploadOverwriteDecisionProvider decisionProvider, ISynchronizationManager synchronization, ITransferToken token)
        {
            InitializeTask(tasksManager, decisionProvider, token);
            _tasksFactory = tasksFactory;
            _synchronizationManager = synchronization;
            _sourceManager = sourceManager;
        }

        protected override bool RecoverInternal(ICrashRecoveryInfoHandle handle)
        {
            return false;
        }
    }
}
