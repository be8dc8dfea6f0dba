/*
 * Abstract base for serializable recovery records of upload tasks. It captures the task's local
 * path, action and trial number, plus the encryption, compression and index settings of its remote
 * file description. The overwrite decision provider and transfer token are NonSerialized, so they
 * are empty after loading and are supplied again through InitializeTask.
 */
using System;
using System.Runtime.Serialization;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.TransferTasksManagement;
using CoreStructure.TransferTasksManagement.TransferTaskRestore;
using GarraNia.Paths;
using LorvaRex.TransferTasksResore;

namespace BackupManagement.TransferTasksRestore
{
    [Serializable]
    public abstract class BaseUploadTransferTaskRecoveryInfo : TransferTaskRecoveryInfo
    {
        /// <summary>
        /// OptionalField lets records that lack this field still deserialize, with the flag left
        /// false.
        /// </summary>
        [OptionalField]
        private readonly bool _index;

        [OptionalField]
        private readonly bool _compressPackages;

        private readonly EncryptionType _encryptionType;

        [NonSerialized]
        private IUploadOverwriteDecisionProvider _decisionProvider;

        [NonSerialized]
        private ITransferToken _token;

        protected bool Index
        {
            get { return _index; }
        }

        protected bool CompressPackages
        {
            get { return _compressPackages; }
        }

        protected EncryptionType EncryptionType
        {
            get { return _encryptionType; }
        }

        protected IUploadOverwriteDecisionProvider DecisionProvider
        {
            get { return _decisionProvider; }
        }

        protected ITransferToken Token
        {
            get { return _token; }
        }

        /// <summary>
        /// The remote path given to the base is a new IBardVisualRemotePath, not a path taken from
        /// the task.
        /// </summary>
        public BaseUploadTransferTaskRecoveryInfo(IUploadTransferTask task) : 
            base(task.LocalPath, new IBardVisualRemotePath(), task.Action, task.TrialNumber)
        {
            _encryptionType = task.RemoteFileDescription.Encryption;
            _compressPackages = task.RemoteFileDescription.CompressPackages;
            _index = task.RemoteFileDescription.Index;
        }

        /// <summary>
        /// Derived classes call this when reviving a record. It passes the tasks manager to the
        /// base overload and restores the two non-serialized references.
        /// </summary>
        protected void InitializeTask(ITransferTasksManager tasksManager, IUploadOverwriteDecisionProvider decisionProvider, ITransferToken token)
        {
            InitializeTask(tasksManager);
            _decisionProvider = decisionProvider;
            _token = token;
        }
    }
}
