using System;
using Synchronization.ObserversCommon.Models;
using Synchronization.PassiveObservers;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TransferTasksManagement;
using Helpers;
using GarraNia.Paths;

namespace Synchronization.ObserversCommon.Observers
{
    /// <summary>
    /// Finds changes by walking the folder tree instead of waiting for change notices, so it
    /// accepts every root.
    /// </summary>
    public class ActiveSearchFSObserver : FSObserver
    {
        private readonly SynchronizationObjectFactory _factory;
        private readonly ObservedRootCollection<ObservedRoot> _allRoots;
        private readonly ISourceAccessManager _sourceAccessManager;
        private readonly ICredentialsStore _credentialsStore;
        private readonly ITransferTasksManager _tasksManager;


        public ActiveSearchFSObserver(
            ISynchronizationDatabase localDatabase,
            ObserverHelper observerHelper,
            SynchronizationObjectFactory globalFactory,
            ObservedRootCollection<ObservedRoot> allRoots,
            ISourceAccessManager sourceAccessManager,
            ICredentialsStore credentialsStore,
            ILoggedUserContext loggedUserContext, ITransferTasksManager tasksManager)
            : base(localDatabase, observerHelper, loggedUserContext)
        {
            _factory = globalFactory;
            _allRoots = allRoots;
            _sourceAccessManager = sourceAccessManager;
            _credentialsStore = credentialsStore;
            _tasksManager = tasksManager;
        }

        //This observer is interested in all types of roots
        protected override bool CanObserve(ObservedRoot localPath)
        {
            return true;
        }

        public override void OnVersionChange(int oldVersion)
        {
            //Adding an entirely new synchronization request for all new roots, as we do not know what
            //has happened while Nemesis was offline


            //Database upgrade part needs to be here, not in FileIdsObserver, so as to be called
            //only once - executed for each observer on the chain
            if (oldVersion == 0 || oldVersion == 1)
            {
                // This runs once per chain because ChangeVersion calls each observer's
                // OnVersionChange exactly once.
                foreach (var root in SynchronizationDatabase.GetRootElements())
                {
                    this.ObserverHelper.OnAddAdditionalRequest(_factory.CreateActiveSynchronizationRequest(root.LocalPath));
                }
            }
        }

        public override void EnqueueRequests(IBardLocalPath localPath, SyncNowMode mode, IFileBackupStateMonitor monitor,
            PathExistenceCheckCache pathExistenceCheckCache = null)
        {
            OnAllObservedRoots(delegate (ObservedRoot observedRoot)
            {
                // Only roots that contain the path or equal it trigger work. Each matching root
                // starts a walk of the same localPath, and this happens while the observed-paths
                // lock is held.
                if (localPath == observedRoot.LocalPath || observedRoot.LocalPath.IsAncestorOf(localPath))
                    EnqueueActiveSynchronizations(localPath, monitor, pathExistenceCheckCache);
            });
        }

        public void EnqueueActiveSynchronizations(IBardLocalPath localPath, IFileBackupStateMonitor monitor,
            PathExistenceCheckCache pathExistenceCheckCache = null)
        {
            // The root lookup is by path, and its result is used without a null check.
            var root = _allRoots.GetRootForPath(localPath);

            Credentials credentials = null;

            if (root.RootNode.CredentialsId.HasValue)
                credentials = _credentialsStore.TryFindCredentials(root.RootNode.CredentialsId.Value);
            
            using (var sourceConnection = _sourceAccessManager.CreateConnection(localPath, credentials, pathExistenceCheckCache))
            {
                var folderInfo = sourceConnection.GetInfo(localPath);
                // A sync root that is an OS compatibility junction is skipped, so the walk never
                // enters the redirected tree.
                if (folderInfo != null && JunctionHelper.IsOsCompatibilityJunction(folderInfo.Attributes))
                {
                    userContext?.GetLogger()?.Info("{message} {folderPath}", "Skipping OS compatibility junction as sync root", localPath.FullPath);
                    return;
                }

                var builder = new Builders.ActiveChangesTreeBuilder(ObserverHelper, userContext, _tasksManager);
                var plainPath = new PathBasedQuickFsTree(sourceConnection, localPath, userContext?.GetLogger(), null);
                if (root.SynchronizationType == SynchronizationType.File)
                {
                    //File systems do not tell use about changes so we have to search for them by ourselves
                    var changesTree = builder.BuildActiveChangesTree(root, localPath, null, plainPath, sourceConnection, monitor);
                    root.AddSynchronizationRequest(_factory.CreateChangesTreeRequest(localPath, changesTree, DateTime.Now));
                }
                else
                {
                    //Cloud storages use versions and we can obtain info in bulk so we consider all items as changed 
                    //and we will figuretheir exact state later.
                    var changesTree = builder.BuildActiveChangesTreeTWS(root, localPath, false, plainPath, sourceConnection, monitor);
                }
            }
        }
    }
}
