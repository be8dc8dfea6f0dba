/*
 * Recovery record for a pending upload, run in the Execute crash-recovery cycle. Beyond the base
 * upload settings it serializes the upload group's Guid, the task's original creation time and a
 * forceVSS flag. The tasks factory, statistics, synchronization manager and source manager are not
 * serialized. They must be restored through InitializeTask after loading. ToString lists the
 * remote path, compression, local path and encryption type.
 */
using System;
using System.Runtime.Serialization;
using CoreStructure.CrashRecovery;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.TransferTasksManagement;
using CoreStructure.TransferTasksManagement.TransferTaskRestore;
using GarraNia.Paths;
using TransferGroupsComponents;

namespace BackupManagement.TransferTasksRestore
{
    [Serializable]
    [CrashRecoveryCycle(RecoveryCycleTypes = CrashRecoveryCycleType.Execute)]
    public class UploadTransferTaskRecoveryInfo :
        BaseUploadTransferTaskRecoveryInfo,
        IUploadTransferTaskRecoveryInfo
    {
        /// <summary>
        /// Records lacking these fields still load; the Guid then stays Guid.Empty and the time is
        /// set by SetDefaultValues.
        /// </summary>
        [OptionalField(VersionAdded = 2)]
        private Guid _uploadTransferGroupGuid;

        [OptionalField(VersionAdded = 2)]
        private DateTime _originalCreationTime;

        [OptionalField]
        private bool _forceVSS;

        [NonSerialized]
        private ITransferTasksFactory _tasksFactory;

        [NonSerialized]
        private IUploadTasksStatistics _statistics;

        [NonSerialized]
        private ITransferGroup _transferGroup;

        [NonSerialized]
        private ISynchronizationManager _synchronizationManager;

        [NonSerialized]
        private ISourceAccessManager _sourceManager;

        public Guid TransferGroup
        {
            get { return _uploadTransferGroupGuid; }
            set { _uploadTransferGroupGuid = value; }
        }

        /// <summary>
        /// OnDeserializing runs before any stored field values are read, so _originalCreationTime
        /// is still default here and gets the current local time. A stored value then overwrites
        /// it. A record without the field keeps the time at which it was loaded.
        /// </summary>
        [OnDeserializing]
        private void SetDefaultValues(StreamingContext streamingContext)
        {
            if (_originalCreationTime == default(DateTime))
                _originalCreationTime = DateTime.Now;
        }

        protected ITransferTasksFactory TasksFactory
        {
            get { return _tasksFactory; }
        }

        public UploadTransferTaskRecoveryInfo(IUploadTransferTask task, Guid uploadGroupGuid, DateTime originalCreationTime, bool forceVSS) :
            base(task)
        {
            _originalCreationTime = originalCreationTime;
            _uploadTransferGroupGuid = uploadGroupGuid;
            _forceVSS = forceVSS;
        }

        /// <summary>
        /// Calls the base overload first so the tasks manager, decision provider and token are set,
        /// then stores this class's four non-serialized references.
        /// </summary>
        public void InitializeTask(ISourceAccessManager sourceManager, ITransferTasksFactory tasksFactory, ITransferTasksManager tasksManager, IUploadTasksStatistics statistics, IUploadOverwriteDecisionProvider decisionProvider, ISynchronizationManager synchronization, ITransferToken token)
        {
            InitializeTask(tasksManager, decisionProvider, token);
            _tasksFactory = tasksFactory;
            _statistics = statistics;
            _synchronizationManager = synchronization;
            _sourceManager = sourceManager;
        }

        /// <summary>
        /// Returns false without using the restored references.
        /// </summary>
        protected override bool RecoverInternal(ICrashRecoveryInfoHandle handle)
        {
            return false;
        }

        public override string ToString()
        {
            // EncryptionType.ToString() gives the enum member name, not a number.
            return $@"UploadTransferTaskRecoveryInfo [RemotePath={this.RemotePath}, Compression={this.CompressPackages}, LocalPath={this.LocalPath}, Encryption={this.EncryptionType.ToString()}]";
        }
    }
}
