/*
 * Recovery record for an interrupted download, handled immediately in the crash recovery cycle.
 * Its base class keeps the local path, action and trial number, and the remote path is an empty
 * path object. Because RecoverInternal here returns false, Recover yields the failed result for
 * this class. The tasks factory, tasks manager and overwrite decision provider are not serialized
 * and arrive through InitializeTask.
 */
using CoreStructure.CrashRecovery;
using CoreStructure.TransferTasksManagement;
using CoreStructure.TransferTasksManagement.TransferTaskRestore;
using Helpers;
using System;
using System.Runtime.Serialization;
using GarraNia.Paths;

namespace LorvaRex.TransferTasksResore 
{
    [Serializable]
    [CrashRecoveryCycle(RecoveryCycleTypes = CrashRecoveryCycleType.Immediately)]
    public class DownloadTransferTaskRecoveryInfo : TransferTaskRecoveryInfo
    {
        [NonSerialized]
        private IDownloadOverwriteDecisionProvider _downloadOverwriteDecisionProvider;
        
        [NonSerialized]
        private ITransferTasksFactory _tasksFactory;
        protected ITransferTasksFactory TasksFactory { get { return _tasksFactory; } }

        [NonSerialized]
        private ThreadSafeEventWrapper<TaskCreatedEventArgs> _taskCreated = new ThreadSafeEventWrapper<TaskCreatedEventArgs>();

        public DownloadTransferTaskRecoveryInfo(IDownloadTransferTask task)
            : base(task.LocalPath, new IBardVisualRemotePath(), task.Action, task.TrialNumber) {}

        [OnDeserializing]
        private void DeserializationSanitize(StreamingContext context)
        {
            _taskCreated = new ThreadSafeEventWrapper<TaskCreatedEventArgs>();
        }

        /// <summary>
        /// Sets the base tasks manager first and then the two fields local to this class. All three
        /// are null until this call, including after deserialization.
        /// </summary>
        public void InitializeTask(ITransferTasksFactory tasksFactory, ITransferTasksManager tasksManager, IDownloadOverwriteDecisionProvider downloadOverwriteDecisionProvider)
        {
            InitializeTask(tasksManager);
            
            _tasksFactory = tasksFactory;
            _downloadOverwriteDecisionProvider = downloadOverwriteDecisionProvider;
        }

        protected override bool RecoverInternal(ICrashRecoveryInfoHandle crashRecoveryHandle)
        {
            // False is mapped by the base Recover to RaiseRecoveryFailedInformation.
            return false;
        }

        public event EventHandler<TaskCreatedEventArgs> TaskCreated
        {
            add { _taskCreated.AddHandler(value); }
            remove { _taskCreated.RemoveHandler(value); }
        }

        protected virtual void OnTaskCreated(TaskCreatedEventArgs e)
        {
            _taskCreated.Raise(this, e);
        }

        public override string ToString()
        {
            return $"DownloadTransferTaskRecoveryInfo [RemotePath={RemotePath}]";
        }
    }

    public class TaskCreatedEventArgs : EventArgs
    {
        public IDownloadTransferTask Task { get; private set; }

        public TaskCreatedEventArgs(IDownloadTransferTask task)
        {
            Task = task;
        }
    }
}
