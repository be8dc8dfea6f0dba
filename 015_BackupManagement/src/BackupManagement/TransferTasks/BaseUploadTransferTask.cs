/*
 * Uploads one local file or folder to remote storage as a retryable rsync transfer and records the
 * result in the synchronization database. TrySingleTransfer refreshes the local element and asks
 * CreateUploadAction for an add-new or overwrite action from the two abstract factories, depending
 * on whether the database already holds an id for the path. It runs that action and, on success,
 * keeps its hash, nonce and remote id before writing the database and signalling completion.
 * Locked files, hash mismatches, authentication failures, name clashes and quota restarts loop
 * back for another pass. Other failures are reported to the transfer group, usually marked as
 * failed in the database, and mostly rethrown. Database writes happen only for synchronized-backup
 * actions.
 */
using BackupManagement.SourceAccess.Exceptions.Common;
using BackupManagement.TransferTasks.TransferProblemsSolving;
using BaseStructures;
using Communication.PublicApi;
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CachedFileSystem;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.WorkingCopies.Exceptions;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.HighLevelLogic.RestoreFiles;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.MultiTaskTransferInformation.Model;
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions.Upload;
using CoreStructure.SourceAccess.Exceptions;
using CoreStructure.TransferTasksManagement;
using Helpers;
using GarraNia.Paths;
using MiddleLayer.Crypt.Exceptions;
using NLog;
using RsyncCommunication.Exceptions;
using SynchDb;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using TransferGroupsComponents;
using DirectoryNotFoundException = CoreStructure.SourceAccess.Exceptions.DirectoryNotFoundException;
using FileNotFoundException = CoreStructure.SourceAccess.Exceptions.FileNotFoundException;

namespace BackupManagement.TransferTasks
{
    /// <summary>
    /// Base for upload tasks: derived classes supply the two remote-action factories and can use
    /// ObtainWorkingCopy to get the local stream and modification time.
    /// </summary>
    public abstract class BaseUploadTransferTask : RsyncTransferTask, IUploadTransferTask
    {
        private readonly ITransferToken _uploadToken;

        private readonly IUploadOverwriteDecisionProvider _uploadOverwriteDecisionProvider;

        /// <summary>
        /// 2 * 1024 * 1024 = 2,097,152 bytes; only NeedsNewSession compares against it, and only
        /// for encrypted uploads.
        /// </summary>
        private const long UpperThresholdFileSizeForNewSession = 2 * 1024 * 1024;

        protected ISynchronizationDatabase SynchronizationDatabase { get; private set; }

        public bool ForceVSS { get; private set; }

        public RemoteFileDescription RemoteFileDescription { get; private set; }

        public IBardVisualRemotePath RemotePathToParent { get; private set; }

        /// <summary>
        /// Refreshed at the start of each TrySingleTransfer, so Status and Length reflect the disk
        /// at that moment.
        /// </summary>
        protected readonly IFSInfo _localElement;

        public override long Size
        {
            get
            {
                // Only a local file has a size here; a directory or any other status reports 0.
                if (_localElement.Status == LocalElementStatus.LocalFile)
                    return _localElement.Length;

                return 0;
            }
        }

        /// <summary>
        /// Caches the first size read, so SizeOnCreation stays fixed even if the file later grows
        /// or disappears.
        /// </summary>
        private long? _sizeOnCreation;

        public override long SizeOnCreation
        {
            get
            {
                if (_sizeOnCreation.HasValue)
                    return _sizeOnCreation.Value;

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

        public override ITransferToken Token
        {
            get
            {
                return _uploadToken;
            }
        }

        public override bool NeedsNewSession
        {
            get
            {
                // Unencrypted uploads never ask for a new session, whatever their size.
                if (RemoteFileDescription.Encryption == EncryptionType.NoEncryption)
                    return false;

                try
                {
                    // Strictly greater: a 3 MB encrypted file needs a new session, one of exactly
                    // 2,097,152 bytes does not.
                    if (Size > UpperThresholdFileSizeForNewSession)
                    {
                        return true;
                    }

                    return false;
                }
                catch
                {
                    // If the size cannot be read, for example because the file vanished, a new
                    // session is requested.
                    return true;
                }
            }
        }

        /// <summary>
        /// Set by ObtainWorkingCopy; it goes into the success log entry and into the database row
        /// on success.
        /// </summary>
        protected DateTime LastModificationTime { get; set; }

        /// <summary>
        /// Hashsum, Nonce and RemoteFileId are taken from the action only after a pass succeeds,
        /// and are left untouched by failed passes.
        /// </summary>
        public string Hashsum { get; private set; }

        protected byte[] Nonce { get; private set; }

        public long? RemoteFileId { get; private set; }

        public TransferType TransferType { get; }

        /// <summary>
        /// Subscribers can set Restart on the event arguments to make TrySingleTransfer retry after
        /// a quota error instead of stopping.
        /// </summary>
        public ThreadSafeEventWrapper<QuotaExceededEventArgs> QuotaExceeded { get; private set; }

        protected abstract IUploadRemoteAction CreateAddNewElementUploadAction(long parentDir, IFSInfo localElement, bool isFolder);

        protected abstract IUploadRemoteAction CreateOverwriteUploadAction(long remoteId, IFSInfo localElement, bool isFolder);

        protected bool _shouldOverwrite;

        /// <summary>
        /// Reset to true at the start of each pass and cleared by CreateUploadAction when the
        /// database has no id for the path.
        /// </summary>
        protected bool _wasExisting;

        protected long ParentRevisionBefore;

        protected BaseUploadTransferTask(
            IFSInfo localElement,
            TransferAction transferAction,
            IUploadOverwriteDecisionProvider uploadOverwriteDecisionProvider,
            IInternetConnectionChronServant retryManager,
            ISimplifiedUserQueriesFacade queriesManager,
            ISynchronizationDatabase synchronizationDatabase,
            ISynchronizationDatabaseHandlesManager synchDbHandlesManager,
            ITransferToken token,
            int trialNumber,
            RemoteFileDescription remoteFileDescription,
            bool forceVSS,
            ITransferGroup transferGroup,
            IUploadTasksStatistics statistics,
            ILoggedUserContext context,
            TransferType transferType,
            ILogger logger,
            PublicApiClient publicApiClient)
            : base(localElement.LocalPath,
                null,
                transferAction,
                retryManager,
                synchDbHandlesManager,
                statistics,
                context,
                trialNumber,
                RsyncCommunication.TransferRates.GlobalTransferRates.Upload,
                logger,
                transferGroup,
                queriesManager)
        {
            // These three dependencies are checked; the token, decision provider and public API
            // client are stored as given, and a null client only makes TryDeleteRemoteFile return
            // false.
            if (localElement == null)
            {
                throw new ArgumentNullException(nameof(localElement));
            }
            if (queriesManager == null)
            {
                throw new ArgumentNullException(nameof(queriesManager));
            }
            if (synchronizationDatabase == null)
            {
                throw new ArgumentNullException(nameof(synchronizationDatabase));
            }

            _localElement = localElement;
            _uploadOverwriteDecisionProvider = uploadOverwriteDecisionProvider;
            QuotaExceeded = new ThreadSafeEventWrapper<QuotaExceededEventArgs>();
            SynchronizationDatabase = synchronizationDatabase;
            RemotePathToParent = new IBardVisualRemotePath();
            _uploadToken = token;
            // Keeps the Clone() result rather than the caller's instance, and NeedsNewSession
            // reads its encryption type.
            RemoteFileDescription = (RemoteFileDescription)remoteFileDescription.Clone();
            ForceVSS = forceVSS;
            TransferType = transferType;
            _publicApiClient = publicApiClient;
        }

        /// <summary>
        /// One transfer attempt made of several passes: the inner do-while repeats while a handler
        /// asks for a retry, and the outer catches turn escaping exceptions into group reports and
        /// database failure marks.
        /// </summary>
        protected override void TrySingleTransfer()
        {
            // Cleared so that the LastException seen through ITransferTask does not belong to an
            // earlier attempt.
            LastException = null;

            try
            {
                _localElement.Refresh();

                bool performSingleTransferAgain;
                do
                {
                    // Recomputed on every pass so a retry follows the element's current status.
                    bool isFolder = _localElement.Status == LocalElementStatus.LocalDirectory;
                    performSingleTransferAgain = false;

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

                        // Building the action can already touch the local source; the catches
                        // below map working-copy failures to issue reasons and end the attempt
                        // without rethrowing.
                        action = CreateUploadAction(isFolder);
                    }
                    catch (NotVSSRelatedFileStreamException e)
                    {
                        HandleException(e, LocalPath, LogEventType.Error, "VSSOtherProblem", IssueType.Error, IssueReason.FileAccessError);

                        return;
                    }
                    catch (SnapshotDoesntContainFileException e)
                    {
                        HandleException(e, LocalPath, LogEventType.Error, "NoAccessToTheFile", IssueType.Error, IssueReason.FileLocked);

                        return;
                    }
                    catch (UnableToCreateWorkingCopyException e)
                    {
                        // Checks for the BCL System.IO.FileNotFoundException here, unlike the
                        // aliased source-access type caught further down.
                        if (e.InnerException is System.IO.FileNotFoundException)
                        {
                            HandleException(e, LocalPath, LogEventType.Error, "FileLocallyNotExists", IssueType.Error, IssueReason.FileNotFound);
                        }
                        else
                        {
                            HandleException(e, LocalPath, LogEventType.Error, "NoAccessToTheFile", IssueType.Error, IssueReason.FileAccessError);
                        }

                        return;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // Rethrown at once so the general catch below does not also log it; the
                        // outer handler reports it as a file access error.
                        throw;
                    }
                    catch (Exception e)
                    {
                        // Any other failure while building the action marks the group as failed
                        // and is logged before the outer handlers see it.
                        TransferGroup.SetOutcome(TransferGroupOutcome.Error);
                        _logger.Error(e);
                        throw;
                    }

                    try
                    {
                        try
                        {
                            LastException = null;

                            // The action is assigned to CurrentlyProcessedRSyncAction before
                            // PerformRSyncAction is called.
                            CurrentlyProcessedRSyncAction = action;
                            PerformRSyncAction();

                            TransferGroup?.Log?.Log(LogEventType.Message, LocalPath, "TransferSucceeded", new UploadSucceededDetails(LastModificationTime), 0);
                            TransferGroup.SaveInformation(LocalPath, LogEventType.Message, "TransferSucceeded");
                            // The success data is copied from the action before
                            // TransferEndedSuccessfully, which writes it to the database.
                            Hashsum = action.SentHashSum;
                            Nonce = action.SentNonce;
                            // Set before the task reads Completed, as callers read it once it has.
                            RemoteFileId = action.Id;
                            TransferEndedSuccessfully(_localElement, action);
                        }
                        catch (FileLockedException)
                        {
                            // Each problem object counts its reports; once ShouldRetry says no,
                            // the exception escapes to the outer handlers instead of looping.
                            _fileLockedProblem.Report();
                            if (!_fileLockedProblem.ShouldRetry())
                                throw;

                            performSingleTransferAgain = true;
                            //// Pause to let the file be unlocked
                            Thread.Sleep(3000);
                        }
                        catch (QuotaExceededException)
                        {
                            QuotaExceededEventArgs eventArgs = new QuotaExceededEventArgs();
                            QuotaExceeded.Raise(this, eventArgs);

                            // With no subscriber setting Restart the pass is not repeated, and the
                            // task is stopped just below.
                            performSingleTransferAgain = eventArgs.Restart;

                            TransferGroup.Log.Log(LogEventType.Error, LocalPath, "QuotaExceeded");

                            // The quota issue is reported and the outcome set to Error even when a
                            // restart follows.
                            TransferGroup.SendTransferInfoWithIssueReason(IssueReason.AccountOutOfSpace, IssueType.Error, this);

                            TransferGroup.SaveInformation(LocalPath, LogEventType.Error, "QuotaExceeded");
                            TransferGroup.SetOutcome(TransferGroupOutcome.Error);

                            if (!performSingleTransferAgain)
                            {
                                Stop();

                                return;
                            }
                        }
                        catch (FileHashInconsistentException)
                        {
                            _hashsumIncosistentProblem.Report();
                            if (!_hashsumIncosistentProblem.ShouldRetry())
                                throw;

                            performSingleTransferAgain = true;
                        }
                        catch (AuthenticationException)
                        {
                            _authenticationProblem.Report();
                            if (!_authenticationProblem.ShouldRetry())
                                throw;

                            performSingleTransferAgain = true;
                        }
                        catch (FileAlreadyExistsException)
                        {
                            // While retries remain the upload is just repeated; once they run out,
                            // a damaged remote copy is deleted and one more pass is made,
                            // otherwise the local file is renamed aside and the exception
                            // continues.
                            _fileAlreadyExistsProblem.Report();
                            if (!_fileAlreadyExistsProblem.ShouldRetry())
                            {
                                if (!TryDeleteRemoteFile())
                                {
                                    string deviceName = Environment.MachineName; 
                                    // For example, a file named report.pdf on machine PC1 becomes
                                    // report_PC1_1.pdf, or report_PC1_2.pdf if the first name is
                                    // taken.
                                    string newName = GetNextFileNameWithDeviceSuffix(LocalPath.FullPath, deviceName);

                                    File.Move(LocalPath.FullPath, newName);
                                    // The old path's row is removed because the file now lives
                                    // under the new name; the outer catch then skips its own
                                    // failure write for this exception type.
                                    SynchronizationDatabase.DeleteElement(_localElement.LocalPath);

                                    throw;
                                }
                            }

                            performSingleTransferAgain = true;
                        }
                    }
                    catch (IOException e)
                    {
                        TransferGroup.Log.Log(LogEventType.Error, LocalPath, "LocalFileAccessProblem", e.ToString());
                        TransferGroup.SaveInformation(LocalPath, LogEventType.Error, "LocalFileAccessProblem");
                        _logger.Error(e);
                        OnOmitted();
                    }
                    catch (RsyncCommunication.UploadCancelledByUserException)
                    {
                        TransferGroup.Log.Log(LogEventType.Error, LocalPath, "UserCancelledTransfer");
                        TransferGroup.SaveInformation(LocalPath, LogEventType.Error, "UserCancelledTransfer");
                        OnCompletedSuccessfully();
                        throw;
                    }
                } while (performSingleTransferAgain);
            }
            catch (FileNotFoundException e)
            {
                // A missing local file or directory is logged and ends the attempt abnormally
                // without a database change or rethrow.
                TransferGroup.Log.LogTranslated(e, LocalPath);
                _logger.Error(e);
                OnCompletedAbnormally();
            }
            catch (DirectoryNotFoundException e)
            {
                TransferGroup.Log.LogTranslated(e, LocalPath);
                _logger.Error(e);
                OnCompletedAbnormally();
            }
            catch (SourceAccessException e)
            {
                TransferGroup.Log.LogTranslated(e, LocalPath);
                _logger.Error(e);
                // These type names are the aliased source-access exceptions; the database row is
                // marked failed only when the cause was not a missing file or directory.
                if (!(e.InnerException is FileNotFoundException) && !(e.InnerException is DirectoryNotFoundException))
                {
                    UpdateDatabaseInfo(_localElement, null, false);
                }
                TransferGroup.SendTransferInfoWithIssueReason(IssueReason.FileAccessError, IssueType.Error, this);
                TransferGroup.SetOutcome(TransferGroupOutcome.Error);
                OnCompletedAbnormally();

                throw;
            }
            catch (EncryptionKeyNotFound)
            {
                TransferGroup.SendTransferInfoWithIssueReason(IssueReason.NoEncryptionKey, IssueType.Error, this);
                TransferGroup.SetOutcome(TransferGroupOutcome.Error);
                OnCompletedAbnormally();
                throw;
            }
            catch (UserCanceledException)
            {
                // A user cancellation ends the attempt abnormally and is not rethrown.
                TransferGroup.SendTransferInfoWithIssueReason(IssueReason.UserCanceled, IssueType.Error, this);
                TransferGroup.SetOutcome(TransferGroupOutcome.Error);
                OnCompletedAbnormally();
            }
            catch (UnauthorizedAccessException e)
            {
                TransferGroup.SendTransferInfoWithIssueReason(IssueReason.FileAccessError, IssueType.Error, this);
                TransferGroup.SaveInformation(LocalPath, LogEventType.Error, "AnotherTransferProblem");
                TransferGroup.SetOutcome(TransferGroupOutcome.Error);
                _logger.Error(e);

                throw;
            }
            catch (ConnectionLostException)
            {
                // Only the database is marked as failed; reporting the lost connection is left to
                // whoever catches the rethrown exception.
                UpdateDatabaseInfo(_localElement, null, false);

                throw;
            }
            catch (BackupManagement.SourceAccess.Exceptions.Common.DirectoryNotFoundException e)
            {
                TransferGroup.SendTransferInfoWithIssueReason(IssueReason.FileNotFound, IssueType.Error, this);
                TransferGroup.SaveInformation(LocalPath, LogEventType.Error, "AnotherTransferProblem");
                TransferGroup.SetOutcome(TransferGroupOutcome.Error);
                _logger.Error(e);

                throw;
            }
            catch (BackupManagement.SourceAccess.Exceptions.SourceAccessException e)
            {
                TransferGroup.SendTransferInfoWithIssueReason(IssueReason.FileNotFound, IssueType.Error, this);
                TransferGroup.SaveInformation(LocalPath, LogEventType.Error, "AnotherTransferProblem");
                TransferGroup.SetOutcome(TransferGroupOutcome.Error);
                _logger.Error(e);

                throw;
            }
            catch (Exception e)
            {
                // Every unexpected error is first recorded as a failed transfer, except a name
                // clash whose local file was already renamed, then reported as either a connection
                // issue or an unknown issue.
                if (!(e is FileAlreadyExistsException))
                    UpdateDatabaseInfo(_localElement, null, false);

                // IsConnectionProblem decides only which issue reason is sent; both branches set
                // Error, complete abnormally and rethrow.
                if (!IsConnectionProblem(e, false))
                {
                    TransferGroup.SendTransferInfoWithIssueReason(IssueReason.UnknownErrorWhileUploadingFile, IssueType.Error, this);
                    TransferGroup.SetOutcome(TransferGroupOutcome.Error);

                    OnCompletedAbnormally();
                }
                else
                {
                    TransferGroup.SendTransferInfoWithIssueReason(IssueReason.NoInternetConnection, IssueType.Error, this);
                    TransferGroup.SetOutcome(TransferGroupOutcome.Error);

                    OnCompletedAbnormally();
                }

                throw;
            }
        }

        /// <summary>
        /// Shared path for failures while building the action: log and save the event, send a
        /// FileUploadError carrying the issue, mark the database row failed, then complete
        /// abnormally and set the group outcome.
        /// </summary>
        private void HandleException(Exception e, IBardLocalPath localPath, LogEventType logEventType, string transferEventId, IssueType issueType, IssueReason issueReason)
        {
            TransferGroup.Log.LogTranslated(e, localPath);
            TransferGroup.SaveInformation(localPath, logEventType, transferEventId);
            TransferGroup.SendTransferInfo(new FileUploadError(this, TransferGroup, new StateEvent(issueType, issueReason)));

            _logger.Error(e);

            UpdateDatabaseInfo(_localElement, null, false);
            OnCompletedAbnormally();
            TransferGroup.SetOutcome(TransferGroupOutcome.Error);
        }

        /// <summary>
        /// Builds name_device_index.ext in the original folder, starting at index 1 and counting up
        /// until no file exists with that name.
        /// </summary>
        private string GetNextFileNameWithDeviceSuffix(string originalName, string deviceName)
        {
            string directory = Path.GetDirectoryName(originalName);
            string nameWithoutExtension = Path.GetFileNameWithoutExtension(originalName);
            string extension = Path.GetExtension(originalName);
            int index = 1;

            string fileName;
            do
            {
                fileName = $"{nameWithoutExtension}_{deviceName}_{index}{extension}";
                index++;
            } while (File.Exists(Path.Combine(directory, fileName)));

            return Path.Combine(directory, fileName);
        }

        protected readonly PublicApiClient _publicApiClient;

        /// <summary>
        /// Returns true only when a remote file with exactly this name under the known parent was
        /// found, was flagged as damaged, and was removed. Every other outcome,
        /// including any exception, returns false.
        /// </summary>
        private bool TryDeleteRemoteFile()
        {
            // Without an API client nothing is looked up or deleted.
            if (_publicApiClient == null)
                return false;

            try
            {
                // The directory lookup is tried first; the general parent lookup is used only when
                // it returns null.
                long? directoryRemoteParentId = SynchronizationDatabase.GetDirectoryRemoteParentIdByLocalPath(IBardLocalPath.Wrap(LocalPath.FullPath, _logger));
                long? remoteParentId = directoryRemoteParentId ?? SynchronizationDatabase.GetRemoteParentIdByLocalPath(IBardLocalPath.Wrap(LocalPath.FullPath, _logger));

                if (remoteParentId == null)
                    return false;

                // The asynchronous calls are blocked on with Result and Wait, so this runs
                // synchronously on the task's thread.
                List<FileNode> remoteFiles = _publicApiClient.GetTreeItemsFromFiles(new List<long>() { remoteParentId.Value }).Result.Files;

                // Matches the exact, case-sensitive file name under that parent; more than one
                // match makes SingleOrDefault throw, which the catch turns into false.
                FileNode remoteFile = remoteFiles.SingleOrDefault(x => x.Name.Equals(LocalPath.GetFileName(), StringComparison.Ordinal)
                                                                       && x.ParentId == remoteParentId);
                if (remoteFile != null)
                {
                    // A remote file that is not flagged as damaged is kept, and false is returned.
                    bool damaged = _publicApiClient.GetBasicFileListing(remoteFile.FileId).Result.Damaged;
                    if (damaged)
                    {
                        _publicApiClient.RemoveElement(new List<long>(){remoteFile.FileId}).Wait();
                        return true;
                    }
                }

                string test = remoteFile.Name;
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }

            return false;
        }

        /// <summary>
        /// Fields rather than locals, so retry counts build up across passes and across repeated
        /// attempts of the same task.
        /// </summary>
        private FileLockedProblem _fileLockedProblem = new FileLockedProblem();
        private HashsumIncosistentProblem _hashsumIncosistentProblem = new HashsumIncosistentProblem();
        private FileAlreadyExistsProblem _fileAlreadyExistsProblem = new FileAlreadyExistsProblem();
        private FileBackup.TransferTasks.TransferProblemsSolving.AuthenticationProblem _authenticationProblem = new FileBackup.TransferTasks.TransferProblemsSolving.AuthenticationProblem();

        /// <summary>
        /// Looks up the path's database row: a DatabaseId that is null or 0 means a new element
        /// under the parent's DatabaseId, anything else an overwrite of that stored id.
        /// </summary>
        protected virtual IUploadRemoteAction CreateUploadAction(bool isFolder)
        {
            try
            {
                ISynchronizedElement existingElement = SynchronizationDatabase.GetElementData(LocalPath);
                IMutableSynchronizedElement mutableExistingElement = existingElement as IMutableSynchronizedElement;

                // Id 0 is what AddDatabaseInfoLocked stores after a failed first upload, so such
                // an element is added again rather than overwritten.
                if (!mutableExistingElement.DatabaseId.HasValue || mutableExistingElement.DatabaseId == 0)
                {
                    _wasExisting = false;

                    return CreateAddNewElementUploadAction(mutableExistingElement.Parent.DatabaseId.Value, _localElement, isFolder);
                }

                return CreateOverwriteUploadAction(mutableExistingElement.DatabaseId.Value, _localElement, isFolder);
            }
            catch (InvalidOperationException e)
            {
                // Logged with the path for diagnosis, then rethrown unchanged.
                _logger.Error(e, "{message} {path}", "Error while creating upload action", LocalPath.FullPath);
                throw;
            }
            catch (EncryptionKeyNotFound)
            {
                // Saved to the group log here; TrySingleTransfer's outer catch then sends the
                // NoEncryptionKey issue.
                TransferGroup.SaveInformation(LocalPath, LogEventType.Error, "EncryptionKeyNotFound");

                throw;
            }
        }

        /// <summary>
        /// For folders only the last write time is read and null is returned; for files a working
        /// copy is opened and its stream returned along with its modification time.
        /// </summary>
        protected Stream ObtainWorkingCopy(bool isFolder,
            IBardLocalPath filePath,
            ITransferToken token,
            ISourceConnection sourceConnection,
            DateTime originalCreationTime)
        {
            if (isFolder)
            {
                LastModificationTime = sourceConnection.GetLastWriteTime(filePath);

                return null;
            }

            // ForceVSS chooses VssUsageMode.IfNeeded, otherwise DontUse; the task's Id, group and
            // token are passed with the request.
            WorkingCopyHandle workingCopy = sourceConnection.GetFileStream(filePath,
                ForceVSS ? VssUsageMode.IfNeeded : VssUsageMode.DontUse,
                Id,
                TransferGroup,
                token);


            LastModificationTime = workingCopy.LastModificationTime;

            return workingCopy.FileStream;
        }

        /// <summary>
        /// Upload tasks always report false here.
        /// </summary>
        protected override bool UserCancelled => false;

        private void TransferEndedSuccessfully(IFSInfo localElement, IUploadRemoteAction action)
        {
            // The database is written before the completion signal, so observers of completion see
            // the stored result.
            UpdateDatabaseInfo(localElement, action, true);
            OnCompletedSuccessfully();
        }

        private void UpdateDatabaseInfo(IFSInfo localElement, IUploadRemoteAction action, bool successs)
        {
            // Only synchronized backups keep database state; for any other action both success and
            // failure leave the database alone.
            if (Action != TransferAction.SynchronizedBackup)
                return;

            ISynchronizedElement existingElement;
            //Element already exists
            if (SynchronizationDatabase.TryGetElementData(LocalPath, out existingElement))
            {
                UpdateDatabaseInfoLocked(localElement, action, successs, existingElement, null);
            }
            else
            {
                AddDatabaseInfoLocked(localElement, action, successs, null);
            }
        }

        protected virtual void UpdateDatabaseInfoLocked(IFSInfo localElement, IUploadRemoteAction action, bool success, ISynchronizedElement existingElement, IDatabaseLock dbLock)
        {
            if (success)
            {
                // On success two flags are cleared from the stored status and the other bits are
                // kept, together with size, modification time, hash and the action's remote id.
                SynchronizationDatabase.UpdateTransferStatus(TransferType, Size, LocalPath, existingElement.LastTransferStatus & ~LastTransferStatus.OnlyMetadataUpdatedWaitingForNotAttemptedFileStatus & ~LastTransferStatus.DirNeedsContentRefresh, LastModificationTime, true, Hashsum, action?.Id, null);

                // A nonce is stored only for files and only when the action produced one.
                if (Nonce != null && localElement.Status == LocalElementStatus.LocalFile)
                    SynchronizationDatabase.UpdateEncryptionNonce(LocalPath, Nonce);
            }
            else
            {
                // A failure resets the stored modification date to DateTime.MinValue, so it no
                // longer equals the file's real date.
                SynchronizationDatabase.UpdateModificationDate(LocalPath, DateTime.MinValue, dbLock);
                // An Unchecked status stays Unchecked; any other status keeps only the bits
                // selected by the mask.
                LastTransferStatus lts = existingElement.LastTransferStatus == LastTransferStatus.Unchecked ? LastTransferStatus.Unchecked : existingElement.LastTransferStatus & (LastTransferStatus)1;
                SynchronizationDatabase.UpdateTransferStatus(LocalPath, lts, dbLock);
            }
        }

        protected virtual void AddDatabaseInfoLocked(IFSInfo localElement, IUploadRemoteAction action, bool success, IDatabaseLock dbLock)
        {
            if (success)
            {
                // A new successful element is stored as Synchronized with the remote id from the
                // action. Its hash and nonce are written separately below.
                SynchronizationDatabase.AddToSynchronizationAsNonRoot(LocalPath, localElement.Status, LastTransferStatus.Synchronized, localElement.LastWriteTime, action.Id, dbLock);
                UpdateHashum(localElement);
            }
            else
            {
                // A failed new element is stored as Unchecked with DateTime.MinValue and remote id
                // 0.
                SynchronizationDatabase.AddToSynchronizationAsNonRoot(LocalPath, _localElement.Status, LastTransferStatus.Unchecked, DateTime.MinValue, 0, dbLock);
            }
        }

        /// <summary>
        /// Only files carry a hash and nonce; folders are skipped.
        /// </summary>
        protected virtual void UpdateHashum(IFSInfo localElement)
        {
            if (localElement.Status == LocalElementStatus.LocalFile)
            {
                SynchronizationDatabase.UpdateHashsum(LocalPath, Hashsum);
                if (Nonce != null)
                    SynchronizationDatabase.UpdateEncryptionNonce(LocalPath, Nonce);
            }
        }

        /// <summary>
        /// Explicit interface member exposing the LastException that TrySingleTransfer clears at
        /// the start.
        /// </summary>
        Exception ITransferTask.LastException => LastException;
    }
}
