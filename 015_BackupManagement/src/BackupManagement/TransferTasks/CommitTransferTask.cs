/*
 * Uploads a local element as a commit against the stored revision, tracks conflicts reported by
 * the commit, and then updates revisions in the synchronization database. New elements get an
 * add-file action, folders get a plain overwrite action, and existing files get a commit action. A
 * commit action sends the stored revision, or an MD5 of the file content when no revision is
 * known. The commit action and the conflict flag are set while the action is created and through
 * its events, and UpdateDatabaseInfoLocked reads them afterwards. Commit revisions therefore apply
 * only when CreateOverwriteUploadAction ran for a file before the database update.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using BaseStructures;
using Communication.PublicApi;
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Actions.Synchronize;
using CoreStructure.RemoteCommunication.Actions.Upload;
using CoreStructure.TransferTasksManagement;
using Helpers;
using GarraNia.Paths;
using NLog;
using SynchDb;
using TransferGroupsComponents;

namespace BackupManagement.TransferTasks
{
    internal class CommitTransferTask : BaseUploadTransferTask
    {
        private readonly IActionsAbstractFactory _actionsFactory;
        /// <summary>
        /// Stays null for new elements and folder overwrites, which is the case UpdateRevisions
        /// checks for.
        /// </summary>
        private ICommitAction? _commitAction;
        /// <summary>
        /// Set only by the Conflicted event and never cleared here, so it decides which path
        /// receives the revision and whether a conflict-copy entry is added.
        /// </summary>
        private bool _conflictOccured;
        private readonly ISynchronizationManager _synchronizationManager;

        public CommitTransferTask(IFSInfo localElement, TransferAction transferAction,
            IUploadOverwriteDecisionProvider uploadOverwriteDecisionProvider,
            IInternetConnectionChronServant retryManager, ISimplifiedUserQueriesFacade queriesManager,
            ISynchronizationDatabase synchronizationDatabase, ISynchronizationDatabaseHandlesManager synchDbHandlesManager,
            ITransferToken token, int trialNumber, RemoteFileDescription remoteFileDescription, bool forceVSS,
            ITransferGroup transferGroup, IUploadTasksStatistics statistics, ILoggedUserContext context,
            IActionsAbstractFactory actionsFactory, ISynchronizationManager synchronizationManager, TransferType transferType,
            ILogger logger, PublicApiClient publicApiClient) :
            base(localElement, transferAction, uploadOverwriteDecisionProvider, retryManager, queriesManager,
                synchronizationDatabase, synchDbHandlesManager, token, trialNumber,
                remoteFileDescription, forceVSS, transferGroup, statistics, context, transferType, logger,
                publicApiClient)
        {
            _actionsFactory = actionsFactory;
            _synchronizationManager = synchronizationManager;
        }

        /// <summary>
        /// The empty override means no database entry is added when an upload creates a new
        /// element.
        /// </summary>
        protected override void AddDatabaseInfoLocked(IFSInfo localElement, IUploadRemoteAction action, bool success,
            IDatabaseLock dbLock)
        { }

        protected override void UpdateDatabaseInfoLocked(IFSInfo localElement, IUploadRemoteAction action, bool success, ISynchronizedElement existingElement,
            IDatabaseLock dbLock)
        {
            // The base update runs first, and the conflict entry and revision changes follow only
            // on success.
            base.UpdateDatabaseInfoLocked(localElement, action, success, existingElement, dbLock);
            if (success)
            {
                if (_conflictOccured)
                    AddConflictFileDatabaseInfo(dbLock);
                UpdateRevisions(dbLock);
            }
        }

        private void UpdateRevisions(IDatabaseLock dbLock)
        {
            if (_commitAction == null)
            {
                // Without a commit action, only an element that was not already in the database
                // gets revision 1, and this call passes no lock.
                if (!_wasExisting)
                    SynchronizationDatabase.UpdateRevision(LocalPath, 1, null);
            }
            else
            {
                // After a conflict the committed revision belongs to the conflict copy at NewPath,
                // not to the original local path.
                var path = _conflictOccured ? _commitAction.NewPath : LocalPath;
                SynchronizationDatabase.UpdateRevision(path, _commitAction.Revision, dbLock, null);

                if (SynchronizationDatabase.FolderExistsInDatabase(LocalPath.GetParent(), null))
                {
                    var parent = SynchronizationDatabase.GetElementData(LocalPath.GetParent(), null);
                    // The parent is bumped only if its stored revision still matches the commit's
                    // expectation. For example, a parent at 7 with PreviousParentRevision 7 and
                    // ParentRevision 8 becomes 8, while a parent already at 9 stays unchanged.
                    if (parent.Revision == _commitAction.PreviousParentRevision)
                        SynchronizationDatabase.UpdateRevision(LocalPath.GetParent(), _commitAction.ParentRevision,
                            dbLock, null);
                }
            }
        }

        protected override IUploadRemoteAction CreateAddNewElementUploadAction(long parentDatabaseId, IFSInfo info,
            bool isFolder)
        {
            // The working copy is stamped with DateTime.Now as its creation time.
            return _actionsFactory.CreateAddRegularFileRemoteAction(parentDatabaseId, LocalPath.GetFileName(),
                info.LastWriteTime, (byte)Extensions.FileAttributesToSbyte(info.Attributes), isFolder,
                TransferGroup.SourceConnection.GetMimeType(LocalPath),
                ObtainWorkingCopy(isFolder, LocalPath, Token, TransferGroup.SourceConnection, DateTime.Now),
                RemoteFileDescription);
        }

        protected override IUploadRemoteAction CreateOverwriteUploadAction(long remoteId, IFSInfo info, bool isFolder)
        {
            // Taken from _localElement, not from the info argument, and then passed to the commit
            // action.
            LastModificationTime = _localElement.LastWriteTime;
            // Folders go through a plain overwrite, so _commitAction stays null for them.
            if (isFolder)
            {
                return _actionsFactory.CreateOverwriteFileRemoteAction(remoteId, info.LastWriteTime,
                    (byte)Extensions.FileAttributesToSbyte(info.Attributes), isFolder,
                    TransferGroup.SourceConnection.GetMimeType(LocalPath),
                    ObtainWorkingCopy(isFolder, LocalPath, Token, TransferGroup.SourceConnection, DateTime.Now),
                    RemoteFileDescription);
            }

            byte[] md5;
            long revision;
            // A missing entry or revision 0 sends revision 0 with an MD5 of the whole file
            // content. A known revision is sent with an empty hash.
            if (!SynchronizationDatabase.TryGetElementData(_localElement.LocalPath, out var dbElement, null) ||
                dbElement.Revision == 0)
            {
                revision = 0;
                using (var read = File.OpenRead(_localElement.LocalPath.FullPath))
                {
                    // _md5 is one static instance shared by every task, so the hash is computed
                    // under its lock.
                    lock (_md5)
                    {
                        md5 = _md5.ComputeHash(read);
                    }
                }
            }
            else
            {
                revision = dbElement.Revision;
                md5 = new byte[0];
            }

            _commitAction = _actionsFactory.CreateCommitAction(remoteId, _localElement.LocalPath,
                revision,
                LastModificationTime,
                md5);
            // Each call creates a new commit action and subscribes these handlers, which read
            // _commitAction when the events fire.
            _commitAction.Conflicted += HandleConflicted;
            _commitAction.ConflictResolved += HandleConflictResolved;
            return _commitAction;
        }

        private void HandleConflicted(object? sender, EventArgs args)
        {
            // The flag is read later by UpdateDatabaseInfoLocked, and both the conflict copy and
            // the temporary path stay ignored until ConflictResolved.
            _conflictOccured = true;
            _synchronizationManager.StartIgnoringFile(_commitAction!.NewPath);
            _synchronizationManager.StartIgnoringFile(_commitAction.TmpPath);
        }

        private void HandleConflictResolved(object? sender, EventArgs args)
        {
            // Ends the ignoring started in HandleConflicted for the same two paths.
            _synchronizationManager.StopIgnoringFile(_commitAction!.TmpPath);
            _synchronizationManager.StopIgnoringFile(_commitAction.NewPath);
        }

        private void AddConflictFileDatabaseInfo(IDatabaseLock dbLock)
        {
            var path = _commitAction!.NewPath;
            // The conflict copy's current status and write time come from the source connection.
            // It is stored as a non-root entry with initial transfer status and a null long?
            // argument.
            var info = TransferGroup.SourceConnection.GetInfo(path);
            SynchronizationDatabase.AddToSynchronizationAsNonRoot(path, info.Status, LastTransferStatus.Initial, info.LastWriteTime, default(long?), dbLock, null);
        }

        /// <summary>
        /// A single static instance is shared by all tasks; MD5 instances are not thread-safe, so
        /// hashing with it is done under a lock on the instance.
        /// </summary>
        private static readonly MD5 _md5 =
            new MD5CryptoServiceProvider(); //it is not secure hash, should be used only to detect changes
    }
}
