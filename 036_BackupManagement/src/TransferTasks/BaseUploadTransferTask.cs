/*
 * Uploads a local file or folder to the remote side through an rsync action and records the
 * outcome in a synchronization database, retrying on some failures. TrySingleTransfer refreshes
 * the local element and asks CreateUploadAction to choose between overwriting an existing remote
 * element and adding a new one under its parent, using the database entries. It then runs the
 * action via PerformRSyncAction and, on success, stores hash, remote id and a cleared failure
 * flag; failure paths set the failure flag instead. CommitTransferTask overwrites existing files
 * through a commit action that tracks revisions and may produce a conflict copy.
 * DownloadPreviousVersionTransferTask fetches a chosen earlier version of a remote file and takes
 * no part in crash recovery.
 */
using BackupManagement.TransferTasks.TransferProblemsSolving;
using CoreStructure.BandwidthLimiting;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions.Upload;
using CoreStructure.RemoteCommunication.Actions.Synchronize;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CachedFileSystem;
using CoreStructure.SourceAccess.Exceptions;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.TransferTasksManagement;
using DirectoryNotFoundException=CoreStructure.SourceAccess.Exceptions.DirectoryNotFoundException;
using FileNotFoundException=CoreStructure.SourceAccess.Exceptions.FileNotFoundException;
using CoreStructure.FunctionalSubsystems.WorkingCopies.Exceptions;
using System;
using System.Threading;
using GarraNia.Paths;
using RsyncCommunication;
using RsyncCommunication.TransferRates;
using Helpers;
using TransferGroupsComponents;
using System.IO;
using Logger = CoreStructure.Logger;
using NLog;
using Helpers.Consent;
using System.Collections.Generic;
using CoreStructure.HighLevel;
using CoreStructure.CrashRecovery;
using SynchDb;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using BaseStructures;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using LorvaRex.TransferTasksResore;
using Helpers.Generic.Events;
using RsyncCommunication.Exceptions;

namespace BackupManagement.TransferTasks
{
    /// <summary>
    /// Subclasses supply the two action builders; LastModificationTime, set while an action is
    /// built, and Hashsum, set after the transfer, are later written to the database by the shared
    /// update methods.
    /// </summary>
    public abstract class BaseUploadTransferTask : RsyncTransferTask, IUploadTransferTask
    {

        /// <summary>
        /// 1024 * 1024 * 2 = 2,097,152 bytes, compared against Size in NeedsNewSession for
        /// encrypted uploads only.
        /// </summary>
        private const long UpperThresholdFileSizeForNewSession = 1024 * 1024 * 2;  // 2 MB

        /// <summary>
        /// Its Status decides whether the transfer is treated as a folder, and its Length supplies
        /// Size for files.
        /// </summary>
        protected readonly CoreStructure.FunctionalSubsystems.IFSInfo _localElement;

        protected readonly CoreStructure.HighLevel.ISimplifiedUserQueriesFacade _userQueriesFacade;

        private readonly CoreStructure.TransferTasksManagement.ITransferToken _uploadToken;

        /// <summary>
        /// Filled on the first read of SizeOnCreation and returned unchanged afterwards, so later
        /// growth of the file does not alter it.
        /// </summary>
        private long? _sizeOnCreation;

        protected ISynchronizationDatabase SynchronizationDatabase { get; private set; }

        private readonly IUploadOverwriteDecisionProvider _uploadOverwriteDecisionProvider;

        protected long ParentRevisionBefore;

        protected bool _shouldOverwrite;
        /// <summary>
        /// TrySingleTransfer resets this to true on every attempt; CreateUploadAction clears it
        /// only when it chooses the add-new path, and CommitTransferTask reads it to give new
        /// elements revision 1.
        /// </summary>
        protected bool _wasExisting;

        // ---------- PROPERTIES ---------- //
        public bool ForceVSS { get; private set; }

        public RemoteFileDescription RemoteFileDescription { get; private set; }

        public IBardVisualRemotePath RemotePathToParent { get; private set; }

        public CoreStructure.TransferTasksManagement.ITransferGroup TransferGroup { get; private set; }

        /// <summary>
        /// Read live from the local element each time: files report their Length, folders and any
        /// other status report 0; reading can throw when the file has vanished, which
        /// SizeOnCreation catches.
        /// </summary>
        public override long Size
        {
            get
            {
                if (_localElement.Status == LocalElementStatus.File)
                {
                    return _localElement.Length;
                }
                return 0;
            }
        }

        /// <summary>
        /// The first call snapshots Size; if the file is missing at that moment
        /// (FileNotFoundException) the snapshot is 0, and that 0 is kept for all later calls too.
        /// </summary>
        public override long SizeOnCreation
        {
            get
            {
                if (_sizeOnCreation.HasValue)
                {
                    return _sizeOnCreation.Value;
                }
                else
                {
                    try
                    {
                        _sizeOnCreation = Size;
                    }
                    catch (FileNotFoundException)
                    {
                        _sizeOnCreation = 0;
                    }

                    return _sizeOnCreation.Value;
                }
            }
        }

        protected DateTime LastModificationTime { get; set; }

        public string Hashsum { get; private set; }

        public long? RemoteFileId { get; private set; }

        public override CoreStructure.TransferTasksManagement.ITransferToken Token
        {
            get { return _uploadToken; }
        }

        /// <summary>
        /// Unencrypted transfers never ask for a new session. Encrypted ones do when Size exceeds
        /// 2,097,152: a 3,000,000-byte file returns true, a 1,000,000-byte file false, and any
        /// exception while reading Size also returns true.
        /// </summary>
        public override bool NeedsNewSession
        {
            get 
            {
                if (this.RemoteFileDescription.Encryption == CoreStructure.FunctionalSubsystems.Crypt.EncryptionType.None)
                {
                    return false; 
                }
                try
                {
                    if(Size > UpperThresholdFileSizeForNewSession)
                    {
                        return true; 
                    }
                    return false; 
                }
                catch
                {
                    return true; 
                }
            }
        }

        public TransferType TransferType { get; }

        /// <summary>
        /// Raised by TrySingleTransfer when the upload hits QuotaExceededException; a handler sets
        /// Restart on the event args to make the loop try again.
        /// </summary>
        public ThreadSafeEventWrapper<QuotaExceededEventArgs> QuotaExceeded { get; private set; }

        /// <summary>
        /// Kept per task instance, so the Report and ShouldRetry calls in every retry of the
        /// transfer loop go to the same objects.
        /// </summary>
        private FileLockedProblem _fileLockedProblem = new FileLockedProblem();
        private HashsumIncosistentProblem _hashsumIncosistentProblem = new HashsumIncosistentProblem();
        private FileAlreadyExistsProblem _fileAlreadyExistsProblem = new FileAlreadyExistsProblem();



        // ---------- CONSTRUCTORS ---------- //
        protected BaseUploadTransferTask(CoreStructure.FunctionalSubsystems.IFSInfo localElement, TransferAction transferAction, CoreStructure.TransferTasksManagement.IUploadOverwriteDecisionProvider uploadOverwriteDecisionProvider, IInternetConnectionChronServant retryManager, CoreStructure.HighLevel.ISimplifiedUserQueriesFacade queriesManager, ISynchronizationDatabase synchronizationDatabase, ISynchronizationDatabaseHandlesManager
            synchDbHandlesManager, ITransferToken token, int trialNumber, RemoteFileDescription remoteFileDescription, bool forceVSS, ITransferGroup transferGroup, IUploadTasksStatistics statistics, ILoggedUserContext context, TransferType transferType, NLog.ILogger logger) :
            // ReSharper disable RedundantArgumentDefaultValue
            base(localElement.LocalPath, null, transferAction, retryManager, synchDbHandlesManager, statistics, context, trialNumber, GlobalTransferRates.Upload, logger)
            // ReSharper restore RedundantArgumentDefaultValue
        {
            // Only these three arguments are checked; the remaining ones are stored as given, and
            // remoteFileDescription is dereferenced by Clone below.
            if (localElement == null) {throw new ArgumentNullException("localElement");}
            if (queriesManager == null) {throw new ArgumentNullException("queriesManager");}
            if (synchronizationDatabase == null) {throw new ArgumentNullException("synchronizationDatabase");}

            this._localElement = localElement;
            _uploadOverwriteDecisionProvider = uploadOverwriteDecisionProvider;
            this._userQueriesFacade = queriesManager;

            this.QuotaExceeded = new ThreadSafeEventWrapper<QuotaExceededEventArgs>();
            
            this.SynchronizationDatabase = synchronizationDatabase;            

            this._uploadToken = token;
            // The task keeps its own clone rather than the caller's object.
            this.RemoteFileDescription = (RemoteFileDescription) remoteFileDescription.Clone();
            this.ForceVSS = forceVSS;
            this.TransferGroup = transferGroup;

            TransferType = transferType;
        }



        // ---------- METHODS ---------- //
        protected override void TrySingleTransfer()
        {
            // Runs one transfer attempt, looping internally while a handler sets retry: build the
            // action, perform it, then update the database and completion state; failures are
            // mapped to logging, database failure marks, completion callbacks and rethrows.
            LastException = null;

            try
            {
                // Refreshed once before the loop; later iterations reuse this state when computing
                // isFolder.
                _localElement.Refresh();
                var retry = false;
                do
                {
                    var isFolder = (_localElement.Status == LocalElementStatus.Folder);

                    retry = false;
                    IUploadRemoteAction action;
                    try
                    {
                            _wasExisting = true;
                            _shouldOverwrite = true;
                            if (!_shouldOverwrite)
                            {
                                Stop();
                                return;
                            }

                            // Building the action may already open the local file, for example
                            // through ObtainWorkingCopy, so local access errors can surface here.
                            action = CreateUploadAction(isFolder);
                        

                    }
                    catch (UnableToCreateWorkingCopyException e)
                    {
                        // The working copy could not be made: the entry is marked failed and the
                        // task ends abnormally without rethrowing, so the outer handlers are not
                        // reached.
                        TransferGroup.Log.LogTranslated(e,LocalPath,0);
                        _logger.Error(e);
                        UpdateDatabaseInfo(_localElement, null, false);
                        OnCompletedAbnormally();
                        return;
                    }
                    catch (Exception ex)
                    {
                        // Every other build error is logged here and then handled by the outer
                        // catch blocks, for example FileNotFoundException.
                        _logger.Error(ex);
                        throw;
                    }

                    try
                    {
                        try
                        {
                            LastException = null;
                            CurrentlyProcessedRSyncAction = action;



                            // begin of the actual upload
                            PerformRSyncAction();

                            TransferGroup?.Log?.Log(LogEventType.Info, LocalPath, "TransferSucceeded",
                                new UploadSucceededDetails(LastModificationTime), 0);
                            TransferGroup.SaveInformation(LocalPath, LogEventType.Info, "TransferSucceeded");

                            // end of the actual upload

                            Hashsum = action.SentHashSum;
                            // Hashsum must already hold the sent hash here, since the database
                            // update inside TransferEndedSuccessfully writes it through
                            // UpdateHashum; RemoteFileId is assigned only after that update and
                            // the success callback.
                            TransferEndedSuccessfully(_localElement, action);
                            this.RemoteFileId = action.Id;
                        }

                        catch (FileLockedException)
                        {
                            // The tracker decides whether a locked file is worth another try; if
                            // so the loop repeats after a 3000 ms pause, otherwise the exception
                            // goes to the handlers further out.
                            this._fileLockedProblem.Report();
                            if(!this._fileLockedProblem.ShouldRetry())
                            {
                                throw;
                            }
                            retry = true;
                            Thread.Sleep(3000);
                        }
                        catch(QuotaExceededException)
                        {
                            // Handlers decide through args.Restart; when it stays false the task
                            // stops without touching the database entry.
                            var args = new QuotaExceededEventArgs();
                            this.QuotaExceeded.Raise(this, args);
                            retry = args.Restart;
                            TransferGroup.Log.Log(LogEventType.Error, LocalPath, "QuotaExceeded", 0);
                            TransferGroup.SaveInformation(LocalPath, LogEventType.Error, "QuotaExceeded");
                            if(!retry)
                            {
                                Stop();
                                return;
                            }

                        }
                        catch (FileHashInconsistentException)
                        {
                            // A hash mismatch is retried immediately, with no pause, for as long
                            // as the tracker allows.
                            this._hashsumIncosistentProblem.Report();
                            if(!this._hashsumIncosistentProblem.ShouldRetry())
                            {
                                throw;
                            }
                            retry = true;
                        }
                        catch (RsyncCommunication.Exceptions.FileAlreadyExistsException)
                        {
                            // Same retry scheme as the hash mismatch: retried at once until the
                            // tracker refuses, then rethrown.
                            this._fileAlreadyExistsProblem.Report();
                            if (!this._fileAlreadyExistsProblem.ShouldRetry())
                            {
                                throw;
                            }
                            retry = true;
                        }
                    }
                    catch (IOException e)
                    {
                        // Local IO failures during the transfer are logged and the task is marked
                        // omitted; nothing is rethrown and the database entry is left as it was.
                        TransferGroup.Log.Log(LogEventType.Error, LocalPath, "LocalFileAccessProblem", e.ToString(), 0);
                        TransferGroup.SaveInformation(LocalPath, LogEventType.Error, "LocalFileAccessProblem");
                        _logger.Error(e);
                        OnOmitted();
                    }
                    catch (UploadCancelledException)
                    {
                        // Cancellation is reported as a successful completion, yet the exception
                        // is still rethrown to the outer handlers.
                        TransferGroup.Log.Log(LogEventType.Warning, LocalPath, "UserCancelledTransfer", 0);
                        TransferGroup.SaveInformation(LocalPath, LogEventType.Warning, "UserCancelledTransfer");
                        OnCompletedSuccessfully();
                        throw;
                    }
                } while (retry);

            }
            catch (FileNotFoundException e)
            {
                // A missing file ends the task abnormally with no database update and no rethrow.
                TransferGroup.Log.LogTranslated(e, LocalPath, 0);
                _logger.Error(e);
                OnCompletedAbnormally();
                // skip
            }
            catch (DirectoryNotFoundException e)
            {
                // A missing directory is handled exactly like a missing file.
                TransferGroup.Log.LogTranslated(e, LocalPath, 0);
                _logger.Error(e);
                OnCompletedAbnormally();
                // skip
            }
            catch (SourceAccessException e)
            {
                // The entry is marked failed only when the cause is something other than a missing
                // file or directory; the exception is always rethrown.
                TransferGroup.Log.LogTranslated(e, LocalPath, 0);
                _logger.Error(e);
                if (!(e.InnerException is FileNotFoundException) && !(e.InnerException is DirectoryNotFoundException))
                {
                    UpdateDatabaseInfo(_localElement, null, false);
                }
                OnCompletedAbnormally();
                throw;
            }
            catch (Exception ex)
            {
                // Stored so ITransferTask.LastException can report it; the entry is marked failed,
                // and OnCompletedAbnormally is skipped when IsConnectionProblem classifies ex as a
                // connection problem.
                LastException = ex;

                UpdateDatabaseInfo(_localElement, null, false);

                if(!IsConnectionProblem(ex, false))
                {
                    OnCompletedAbnormally();
                }

                throw;
            }
        }



        /// <summary>
        /// Chooses the action by database state: a root entry for LocalPath means overwrite by its
        /// RemoteId; a non-root entry without DatabaseId means add under the parent's DatabaseId; a
        /// non-root entry with a DatabaseId means overwrite by that id.
        /// </summary>
        protected virtual IUploadRemoteAction CreateUploadAction(bool isFolder)
        {
            // 1) Remote element already exists and thus has database entry

            var existingElement = SynchronizationDatabase.GetRootNode(LocalPath);
            if (existingElement != null)
            {
                return CreateOverwriteUploadAction(existingElement.RemoteId.Value, _localElement, isFolder);
            }

            // Reached only when LocalPath is not a root node; a null DatabaseId means the element
            // has no remote counterpart yet.
            var nonRootExistingElement = SynchronizationDatabase.GetElementData(LocalPath) as IMutableSynchronizedElement;
            // 2) Remote element does not exist - add new

            if (nonRootExistingElement.DatabaseId == null)
            {
                _wasExisting = false;
                // 2a) Parent element already exists and has database entry
                return CreateAddNewElementUploadAction(nonRootExistingElement.Parent.DatabaseId.Value, _localElement,
                    isFolder);
            }

            // 3) ----------- Other - admin file overwrite operation
            return CreateOverwriteUploadAction(nonRootExistingElement.DatabaseId.Value, _localElement, isFolder);
        }

        /// <summary>
        /// For folders returns null and takes LastModificationTime from the source connection; for
        /// files opens a stream via the source connection, enforcing VSS when ForceVSS is set and
        /// otherwise only trying it, and takes LastModificationTime from the opened handle.
        /// </summary>
        protected System.IO.Stream ObtainWorkingCopy(bool isFolder, IBardLocalPath filePath, ITransferToken token, ISourceConnection sourceConnection, DateTime originalCreationTime)
        {
            if (isFolder)
            {
                LastModificationTime = sourceConnection.GetLastWriteTime(filePath);
                return null;
            }
            else
            {
                var wcVss = this.ForceVSS ? VssUsageMode.Enforce : VssUsageMode.Try;
                var fileHandle = sourceConnection.GetFileStream(filePath, wcVss, Id, TransferGroup, token);
                LastModificationTime = fileHandle.LastModificationTime;
                return fileHandle.FileStream;
            }
        }

        protected abstract IUploadRemoteAction CreateAddNewElementUploadAction(long parentDir, IFSInfo localElement, bool isFolder);

        protected abstract IUploadRemoteAction CreateOverwriteUploadAction(long remoteId,  IFSInfo localElement, bool isFolder);

        /// <summary>
        /// Always false for upload tasks.
        /// </summary>
        protected override bool UserCancelled { get { return false; } }


        /// <summary>
        /// Asks the provider using the full path string of LocalPath.
        /// </summary>
        protected virtual bool UserOverwriteDecision()
        {
            return this._uploadOverwriteDecisionProvider.ShouldOverwrite(this.LocalPath.FullPath);
            
        }


        /// <summary>
        /// The database is updated before the success callback runs.
        /// </summary>
        private void TransferEndedSuccessfully(IFSInfo localElement, IUploadRemoteAction action)
        {
            UpdateDatabaseInfo(localElement, action, true);
            OnCompletedSuccessfully();
        }

        /// <summary>
        /// Entries are written for every action except Download: an existing entry is updated, and
        /// otherwise a new one is added. No database lock is passed to either call.
        /// </summary>
        private void UpdateDatabaseInfo(IFSInfo localElement, IUploadRemoteAction action, bool successs)
        {

            if (Action != TransferAction.Download)
            {
                ISynchronizedElement sync;
                // On failure paths action is null, so the update and add methods must cope without
                // it; the add method's failure branch stores remote id 0.
                if (SynchronizationDatabase.TryGetElementData(this.LocalPath, out sync))
                {
                    this.UpdateDatabaseInfoLocked(localElement, action, successs, sync, null);
                }
                else
                {
                    this.AddDatabaseInfoLocked(localElement, action, successs, null);
                }
            }
            
        }


        /// <summary>
        /// On success: modification date becomes LastModificationTime, the remote id is updated
        /// only for file or folder entries and only when an action exists, the Failure bit is
        /// cleared while other bits are kept, and the hash is written. On failure: date becomes
        /// DateTime.MinValue and the Failure bit is set.
        /// </summary>
        protected virtual void UpdateDatabaseInfoLocked(IFSInfo localElement, IUploadRemoteAction action, bool success, BaseStructures.ISynchronizedElement existingElement , IDatabaseLock dbLock)
        {
            if (success)
            {
                this.SynchronizationDatabase.UpdateModificationDate(this.LocalPath, this.LastModificationTime,dbLock);
                if ((existingElement is ISynchronizedFolder) || existingElement is ISynchronizedFile)
                {
                    if (action != null)
                    {
                        this.SynchronizationDatabase.UpdateDatabaseId(this.LocalPath, action.Id, dbLock);
                    }
                }

                // Bit arithmetic example: Success | Failure combined with & ~Failure leaves
                // Success; a status without Failure is unchanged.
                this.SynchronizationDatabase.UpdateTransferStatus(this.LocalPath, existingElement.LastTransferStatus & ~LastTransferStatus.Failure, dbLock);

                UpdateHashum(localElement);
            }
            else
            {
                this.SynchronizationDatabase.UpdateModificationDate(this.LocalPath, DateTime.MinValue, dbLock);
                this.SynchronizationDatabase.UpdateTransferStatus(this.LocalPath, existingElement.LastTransferStatus | LastTransferStatus.Failure, dbLock);
            }
        }

        /// <summary>
        /// The success branch dereferences action.Id and uses the element's own LastWriteTime, not
        /// LastModificationTime; the failure branch adds the entry with DateTime.MinValue and
        /// remote id 0.
        /// </summary>
        protected virtual void AddDatabaseInfoLocked(IFSInfo localElement, IUploadRemoteAction action, bool success, IDatabaseLock dbLock)
        {
            if (success)
            {
                this.SynchronizationDatabase.AddToSynchronizationAsNonRoot(this.LocalPath, localElement.Status, LastTransferStatus.Sucess, localElement.LastWriteTime, action.Id, dbLock);
                UpdateHashum(localElement);
            }
            else
            {
                this.SynchronizationDatabase.AddToSynchronizationAsNonRoot(this.LocalPath, this._localElement.Status, LastTransferStatus.Failure, DateTime.MinValue, 0, dbLock);
            }

        }


        /// <summary>
        /// Only files get a hash; folders leave the stored hashsum untouched.
        /// </summary>
        protected virtual void UpdateHashum(IFSInfo localElement)
        {
            if (localElement.Status == LocalElementStatus.File)
            {
                this.SynchronizationDatabase.UpdateHashsum(this.LocalPath, Hashsum);
            }
        }

        /// <summary>
        /// The manager is always stored, but recovery info is created only for actions other than
        /// Download.
        /// </summary>
        public override void SuggestCreatingRecoveryInfo(ICrashRecoveryManager manager)
        {
            CrashRecoveryManager = manager;

            if (Action != TransferAction.Download)
            {
                InitializeNewRecoveryInfo();
            }

        }

        /// <summary>
        /// Removes the recovery handle whenever info exists, whatever value ommited has.
        /// </summary>
        public override void OnRemovedFromQueue(bool ommited)
        {
            if (CrashRecoveryInfo != null) CrashRecoveryInfoHandle.Remove();
        }

        /// <summary>
        /// Explicit interface implementation exposing the inherited LastException, which
        /// TrySingleTransfer sets in its generic catch.
        /// </summary>
        Exception ITransferTask.LastException
        {
            get { return LastException; }
        }
    }

    /// <summary>
    /// Uploads with commit semantics: new elements go through an add-regular-file action, folder
    /// overwrites through an overwrite action, and file overwrites through a commit action carrying
    /// the known revision, whose conflict events create a separate conflict copy.
    /// </summary>
    class CommitTransferTask : BaseUploadTransferTask
    {
        private readonly CoreStructure.RemoteCommunication.Actions.IActionsAbstractFactory _actionsFactory;
        /// <summary>
        /// Set only when an existing file is overwritten; stays null for new elements and folders,
        /// which UpdateRevisions uses to pick its branch.
        /// </summary>
        private ICommitAction _commitAction;
        /// <summary>
        /// Set by HandleConflicted; decides where the new revision is stored and whether a
        /// conflict-file entry is added.
        /// </summary>
        private bool _conflictOccured;
        private readonly CoreStructure.HighLevel.BGSynchronizationManagement.ISynchronizationManager _synchronizationManager;
        private readonly IBardVisualRemotePath _remoteFolder;


        public CommitTransferTask(CoreStructure.FunctionalSubsystems.IFSInfo localElement, IBardVisualRemotePath remoteFolder, string remoteName, TransferAction transferAction, CoreStructure.TransferTasksManagement.IUploadOverwriteDecisionProvider uploadOverwriteDecisionProvider, IInternetConnectionChronServant retryManager, CoreStructure.HighLevel.ISimplifiedUserQueriesFacade queriesManager, ISynchronizationDatabase synchronizationDatabase, ISynchronizationDatabaseHandlesManager synchDbHandlesManager, ITransferToken token, int trialNumber, RemoteFileDescription remoteFileDescription, bool forceVSS, ITransferGroup transferGroup, IUploadTasksStatistics statistics, ILoggedUserContext context, CoreStructure.RemoteCommunication.Actions.IActionsAbstractFactory actionsFactory, CoreStructure.HighLevel.BGSynchronizationManagement.ISynchronizationManager synchronizationManager, TransferType transferType, NLog.ILogger logger) :
            base(localElement, transferAction, uploadOverwriteDecisionProvider, retryManager, queriesManager, synchronizationDatabase, synchDbHandlesManager, token, trialNumber, remoteFileDescription, forceVSS, transferGroup, statistics, context, transferType, logger)
        {
            _actionsFactory = actionsFactory;
            this._synchronizationManager = synchronizationManager;
            this._remoteFolder = remoteFolder;
        }

        /// <summary>
        /// Overwriting is always allowed for commit uploads.
        /// </summary>
        protected override bool CheckOverwrite(IFSInfo localElement, CoreStructure.FunctionalSubsystems.CachedFileSystem.IFileSystemElement elementOnIBard)
        {
            return true;
        }

        /// <summary>
        /// With this override the add branch of UpdateDatabaseInfo writes nothing for this task, on
        /// success or failure.
        /// </summary>
        protected override void AddDatabaseInfoLocked(IFSInfo localElement, IUploadRemoteAction action, bool success, IDatabaseLock dbLock)
        {
            // intentionally empty - should be added only upon successfull commit
        }

        protected override void UpdateDatabaseInfoLocked(IFSInfo localElement, IUploadRemoteAction action, bool success, ISynchronizedElement existingElement, IDatabaseLock dbLock)
        {
            // The base update runs first; conflict and revision data follow under the same dbLock,
            // and only on success.
            base.UpdateDatabaseInfoLocked(localElement, action, success, existingElement, dbLock);

            if(success)
            {
                if(this._conflictOccured)
                {
                    this.AddConflictFileDatabaseInfo(dbLock);
                }
                UpdateRevisions(dbLock);
            }

        }


        private void UpdateRevisions(IDatabaseLock dbLock)
        {
            // No commit action means an add-new or folder upload; a newly added element starts at
            // revision 1.
            if (_commitAction == null)
            {

                // new elements - no conflict possible
                if (!this._wasExisting)
                {
                    this.SynchronizationDatabase.UpdateRevision(this.LocalPath, 1);
                }



                if (this.SynchronizationDatabase.FolderExistsInDatabase(this.LocalPath.GetParent()))
                {
                    long parentRevision = this.SynchronizationDatabase.GetElementData(this.LocalPath.GetParent()).Revision;
                }

            }
            else // commit happened
            {
                // After a conflict the committed revision belongs to the conflict copy at NewPath
                // rather than to LocalPath.
                IBardLocalPath targetFilePath = this._conflictOccured ? this._commitAction.NewPath : this.LocalPath;

                this.SynchronizationDatabase.UpdateRevision(targetFilePath, this._commitAction.Revision, dbLock);

                // The parent's revision is advanced only if the database still holds the value the
                // commit saw: stored 7, PreviousParentRevision 7, ParentRevision 8 sets 8; stored
                // 9 leaves it untouched.
                if ((this.SynchronizationDatabase.FolderExistsInDatabase(this.LocalPath.GetParent())) && (this.SynchronizationDatabase.GetElementData(this.LocalPath.GetParent()).Revision == this._commitAction.PreviousParentRevision))
                {
                    this.SynchronizationDatabase.UpdateRevision(this.LocalPath.GetParent(), this._commitAction.ParentRevision, dbLock);
                }
            }

        }

        protected override IUploadRemoteAction CreateAddNewElementUploadAction(long parentDatabaseId, IFSInfo info, bool isFolder)
        {
            // Arguments are evaluated left to right, so GetMimeType runs before ObtainWorkingCopy
            // opens the file and sets LastModificationTime; attributes are packed into one byte.
            return _actionsFactory.CreateAddRegularFileRemoteAction(parentDatabaseId, this.LocalPath.GetFileName(), info.LastWriteTime,
                                                    (byte) info.Attributes.FileAttributesToSbyte(), isFolder,
                                                    TransferGroup.SourceConnection.GetMimeType(LocalPath),
                                                    ObtainWorkingCopy(isFolder, LocalPath, Token, TransferGroup.SourceConnection, DateTime.Now), RemoteFileDescription);
            
        }

        protected override IUploadRemoteAction CreateOverwriteUploadAction(long remoteId, IFSInfo info, bool isFolder)
        {
            // Set first from the element's write time; the folder branch then overwrites it in
            // ObtainWorkingCopy, while the file branch keeps this value and passes it to the
            // commit.
            this.LastModificationTime = _localElement.LastWriteTime;
            if (isFolder)
            {
                return _actionsFactory.CreateOverwriteFileRemoteAction(remoteId,                                                                   
                                                       info.LastWriteTime,
                                                       (byte) info.Attributes.FileAttributesToSbyte(), isFolder,
                                                       TransferGroup.SourceConnection.GetMimeType(LocalPath),
                                                       ObtainWorkingCopy(isFolder, LocalPath, Token, TransferGroup.SourceConnection, DateTime.Now), RemoteFileDescription);
            }
            else
            {
                // Stays an empty array whenever a stored revision is known; a hash is computed
                // only for revision 0.
                byte[] md5hash = new byte[0];
                long revision;
                ISynchronizedElement element;
                // No entry, or a stored revision of 0, means revision 0 and an MD5 of the whole
                // local file, read directly from disk; otherwise the stored revision is sent with
                // the empty hash.
                if(!this.SynchronizationDatabase.TryGetElementData(_localElement.LocalPath, out element) || element.Revision == 0)
                {
                    revision = 0;
                    using (var fileStream = System.IO.File.OpenRead(_localElement.LocalPath.FullPath))
                    {
                        md5hash = _md5.ComputeHash(fileStream);
                    }
                }
                else
                {
                    revision = element.Revision;
                }
                
                _commitAction = _actionsFactory.CreateCommitAction(remoteId, _localElement.LocalPath, revision, LastModificationTime, md5hash);

                // The handlers let the task react to a conflict raised while the commit runs.
                _commitAction.Conflicted += HandleConflicted;
                _commitAction.ConflictResolved += HandleConflictResolved;
                return _commitAction;
            }
        }




        /// <summary>
        /// Marks the conflict, points the recovery info at the conflict copy and its temporary
        /// file, and tells the synchronization manager to ignore both paths; the remote path uses
        /// RemotePathToParent, or _remoteFolder when that is null, plus the conflict file's name.
        /// </summary>
        private void HandleConflicted(object sender, EventArgs args)
        {
            this._conflictOccured = true;
            var remotePathToConfilctFile = (RemotePathToParent ?? _remoteFolder).Combine(_commitAction.NewPath.GetFileName());
            var commitInformation = new CommitConflictRecoveryInfo(this, _commitAction.NewPath, _commitAction.TmpPath, remotePathToConfilctFile,
                LastModificationTime, ForceVSS);
            this.ReplaceRecoveryInfo(commitInformation);

            _synchronizationManager.StartIgnoringFile(_commitAction.NewPath);
            _synchronizationManager.StartIgnoringFile(_commitAction.TmpPath);
        }

        /// <summary>
        /// Lifts the ignore placed on both paths by HandleConflicted.
        /// </summary>
        private void HandleConflictResolved(object sender, EventArgs args)
        {
            _synchronizationManager.StopIgnoringFile(_commitAction.TmpPath);
            _synchronizationManager.StopIgnoringFile(_commitAction.NewPath);
        }

        private void AddConflictFileDatabaseInfo(IDatabaseLock dbLock)
        {
            // The conflict copy is recorded as a successful non-root entry with its current status
            // and write time and a null remote id.
            var conflictFilePath = this._commitAction.NewPath;
                    var conflitctFileInfo = TransferGroup.SourceConnection.GetInfo(conflictFilePath);
                    this.SynchronizationDatabase.AddToSynchronizationAsNonRoot(conflictFilePath, conflitctFileInfo.Status, LastTransferStatus.Sucess, conflitctFileInfo.LastWriteTime, null,dbLock);

        }

        public override ICrashRecoveryInfo CreateNewRecoveryInfo()
        {
            // Recovery info carries the transfer group id and the ForceVSS choice.
            return new BackupManagement.TransferTasksRestore.CommitTransferTaskRecoveryInfo(this, TransferGroup.TransferGroupId, ForceVSS);
        }

        /// <summary>
        /// Static, so one MD5 instance is shared by all CommitTransferTask objects.
        /// </summary>
        private static readonly System.Security.Cryptography.MD5 _md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
    }

    /// <summary>
    /// Downloads one specific earlier version of a remote file; folders are not supported and crash
    /// recovery is switched off.
    /// </summary>
    class DownloadPreviousVersionTransferTask
        : BaseDownloadTransferTask
    {
        private readonly CoreStructure.RemoteCommunication.IRemoteFileVersionData _fileVersion;
        private readonly IActionsAbstractFactory _actionsFactory;

        /// <summary>
        /// Size comes from the version metadata, not from any local file.
        /// </summary>
        public override long Size
        {
            get { return _fileVersion.Size; }
        }

        public override long SizeOnCreation
        {
            // Not cached: each call reads the version's Size again.
            get { return Size; }
        }

        public DownloadPreviousVersionTransferTask(CoreStructure.RemoteCommunication.IRemoteFileVersionData fileVersionData, CoreStructure.RemoteCommunication.RemoteElementInformation remoteElement, IBardLocalPath localTargetPath, CoreStructure.HighLevel.ISimplifiedUserQueriesFacade fileSystem, CoreStructure.TransferTasksManagement.IDownloadOverwriteDecisionProvider downloadOverwriteDecisionProvider, IInternetConnectionChronServant internetConnRetryManager, ISynchronizationDatabaseHandlesManager synchronizationDatabaseHandlesManager, int trialNumber, TransferAction action, CoreStructure.RemoteCommunication.Actions.IActionsAbstractFactory actionsFactory, IUploadTasksStatistics statistics, ILoggedUserContext context, NLog.ILogger logger) :
            base(localTargetPath, remoteElement, downloadOverwriteDecisionProvider, fileSystem, internetConnRetryManager, synchronizationDatabaseHandlesManager, action, trialNumber, statistics, context, logger)
        {
            this._fileVersion = fileVersionData;
            this._actionsFactory = actionsFactory;
        }

        protected override CoreStructure.RemoteCommunication.Rsync.IRemoteAction CreateDownloadFileRemoteAction(long databaseId,
                                                                     string localPathToElement,
                                                                     DownloadActionFileOpenMode mode, CoreStructure.FunctionalSubsystems.Crypt.EncryptionType encryptionType)
        {
            // Same as a normal file download except that the chosen version's id is passed along.
            return _actionsFactory.CreateDownloadPreviousVersionRemoteAction(databaseId, _fileVersion.Id, localPathToElement, mode, encryptionType);
        }

        protected override bool DownloadFolder(string localPathToElement, ApproachToLocalFileOnDownload approach)
        {
            // Folders have no previous versions here, so any folder download throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// No recovery info is created for this task.
        /// </summary>
        public override void SuggestCreatingRecoveryInfo(ICrashRecoveryManager manager)
        {
            // ignore
        }

        /// <summary>
        /// Recovery info is never rebound for this task either.
        /// </summary>
        public override void RebindRecoveryInfo(ICrashRecoveryInfo info, ICrashRecoveryInfoHandle handle, ICrashRecoveryManager manager)
        {
            // ignore
        }

        public override ICrashRecoveryInfo CreateNewRecoveryInfo()
        {
            // Creating recovery info for this task is not supported and throws.
            throw new NotSupportedException();
        }        
    }
}
