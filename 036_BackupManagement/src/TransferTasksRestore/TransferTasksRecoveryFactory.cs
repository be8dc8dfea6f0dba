/*
 * Crash-recovery factory that lists which recovery record types it serves. It holds the
 * collaborators those records need: tasks factory, tasks manager, statistics, source access
 * manager, upload and download overwrite decision providers, and one upload token. The
 * synchronization manager is write-only and is assigned after construction.
 */
using System;
using BackupManagement.Utils;
using CoreStructure.CrashRecovery;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.TransferTasksManagement;
using LorvaRex.TransferTasksResore;
using TransferGroupsComponents;

namespace BackupManagement.TransferTasksRestore
{
    public class TransferTasksRecoveryFactory : ICrashRecoveryFactory
    {
        private ISynchronizationManager _synchronizationManager;

        public ISynchronizationManager SynchronizationManager
        {
            set { _synchronizationManager = value; }
        } 

        private readonly ITransferTasksFactory _tasksFactory;
        private readonly ITransferTasksManager _tasksManager;
        private readonly IUploadOverwriteDecisionProvider _decisionProvider;
        private readonly IDownloadOverwriteDecisionProvider _downloadOverwriteDecisionProvider;
        private readonly IUploadTasksStatistics _statistics;
        private readonly ITransferToken _token;
        private readonly ISourceAccessManager _accessManager;

        /// <summary>
        /// Throws ArgumentNullException for a null tasks factory, tasks manager or statistics. The
        /// upload token is requested once here, so the tasks manager must already be able to hand
        /// out tokens. The same token object is then kept for the factory's whole lifetime.
        /// </summary>
        public TransferTasksRecoveryFactory(ISourceAccessManager accessManager, ITransferTasksFactory tasksFactory, ITransferTasksManager tasksManager, IUploadTasksStatistics statistics)
        {
            if (tasksFactory == null)
                throw new ArgumentNullException("tasksFactory");
            if (tasksManager == null)
                throw new ArgumentNullException("tasksManager");
            if (statistics == null)
                throw new ArgumentNullException("statistics");

            _tasksFactory = tasksFactory;
            _tasksManager = tasksManager;
            _statistics = statistics;

            _decisionProvider = new UploadOverwriteDecisionProvider();
            _downloadOverwriteDecisionProvider = new DownloadOverwriteDecisionProvider(true);
            _token = _tasksManager.GetUploadToken();
            _accessManager = accessManager;
        }

        /// <summary>
        /// Compares exact types with Equals, so a subclass of one of these three record types is
        /// not claimed. UpdateTransferTaskRecoveryInfo is not among the three.
        /// </summary>
        public bool CanHandleType(Type t)
        {
            return t.Equals(typeof(UploadTransferTaskRecoveryInfo)) || 
                   t.Equals(typeof(DownloadTransferTaskRecoveryInfo)) || 
                   t.Equals(typeof(CommitTransferTaskRecoveryInfo));
        }

        public void Initialize(ICrashRecoveryInfo crashRecoveryInfo)
        {
        }
    }
}
