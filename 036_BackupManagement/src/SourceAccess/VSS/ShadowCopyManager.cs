/*
 * Supplies readable working copies of files through Volume Shadow Copy snapshots and reuses
 * snapshots where it can. A request from RenewOrCreateNewWorkingCopy first tries to reopen a
 * stored working copy and check its hash. Failing that, it takes the snapshot already recorded for
 * the transfer group, then any cached snapshot of the same volume that holds the file, and only
 * then creates a new one; the file is opened through the snapshot's device path. Snapshot creation
 * runs the VSS steps in a fixed order, makes up to five attempts with waits that a stopped upload
 * session, an invalid token or Stop can cut short, and aborts a half-made snapshot set. The
 * constructor checks the working-copy drive and loads VSS, and Initialize must then run to build
 * the cache before any copy is requested.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Alphaleonis.Win32.Vss;
using BackupManagement.SourceAccess.VSS.CopyDescriptors;
using CoreStructure.Configuration;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.FunctionalSubsystems.WorkingCopies;
using CoreStructure.FunctionalSubsystems.WorkingCopies.Exceptions;
using CoreStructure.TransferTasksManagement;
using Helpers;
using NLog;
using TransferGroupsComponents;
namespace BackupManagement.SourceAccess.VSS
{
    public class ShadowCopyManager
        : IShadowCopyManager
    {
        #region constants
        /// <summary>
        /// Maksymalna liczba prób utworzenia migawki (pojedynczej)
        /// </summary>
        private const int MaxSnapshotCreatingRetriesAmount = 5;
        #endregion
        #region fields
        private readonly Alphaleonis.Win32.Vss.IVssImplementation _vssImplementation;
        private readonly IDescriptionsStorage _storage;
        private readonly ShadowCopyManagerConfiguration _configuration;
        private readonly IUploadTasksStatistics _statistics;
        /// <summary>
        /// Created in Initialize only when VSS loaded, so it stays null otherwise; Stop checks for
        /// that.
        /// </summary>
        private SnapshotAndWorkingCopiesCache _cache;
        private readonly ILoggedUserContext _loggedUserContext;

        /// <summary>
        /// Set once by the constructor. It is false when the OS is unsupported or VSS loading hit a
        /// COMException, and in those cases construction still succeeds.
        /// </summary>
        private readonly bool _vssSupported;
        private bool _initialized = false;
        private bool _isStarted = false;
        private NLog.ILogger _logger;
        #endregion
        #region locks
        private readonly object _operationalLock = new object();
        /// <summary>
        /// Kept apart from _operationalLock so that the retry wait, which runs while the
        /// operational lock is held, can still see Stop clear the flag.
        /// </summary>
        private readonly object _startedLock = new object();
        #endregion
        #region delegates handlers
        /// <summary>
        /// Subscribed in the constructor; it reloads the shared configuration object in place, so
        /// later reads of WhenFileLockedAction or WorkingCopyArea see the new profile values.
        /// </summary>
        private void _Configuration_ConfigurationChanged(object sender, ConfigurationChangedEventArgs args)
        {
            // update stored configuration
            _configuration.LoadFromProfileConfiguration(args.Configuration);
        }
        #endregion
        #region properties
        /// <summary>
        /// The retry wait reads this once a second, so Stop takes effect within about a second of a
        /// running wait.
        /// </summary>
        private bool IsStarted
        {
            get
            {
                lock (_startedLock)
                {
                    return _isStarted;
                }
            }
            set
            {
                lock (_startedLock)
                {
                    _isStarted = value;
                }
            }
        }
        internal ShadowCopyManagerConfiguration Configuration
        {
            get
            {
                return _configuration;
            }
        }
        #endregion
        #region private methods

        /// <summary>
        /// Only checks that the root of the working-copy area, e.g. D:\ for D:\temp\wc, matches
        /// some drive's root directory case-insensitively. Nothing is created, and a missing drive
        /// makes the constructor throw InvalidConfigurationException.
        /// </summary>
        private void PrepareTemporaryDirDrive()
        {
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            string driveForWorkingCopies = Path.GetPathRoot(_configuration.WorkingCopyArea);
            if (!allDrives.Any(drive => String.Compare(drive.RootDirectory.FullName, driveForWorkingCopies, StringComparison.InvariantCultureIgnoreCase) == 0))
                throw new InvalidConfigurationException("Unable to find temporary directory");
        }
        private void ClearAllSnapshots()
        {
            using (var backupComponents = _vssImplementation.CreateVssBackupComponents())
            {
                backupComponents.InitializeForBackup(null);
                foreach (var snapshot in backupComponents.QuerySnapshots())
                {
                    try
                    {
                        backupComponents.DeleteSnapshot(snapshot.SnapshotId, true);
                    }
                    catch (Exception e)
                    {
                        _logger.Error(e);
                    }
                }
            }
        }
        /// <summary>
        /// Opens the file read-only through a path built from the file path and the snapshot's
        /// device object, and wraps the handle in a FileStream. The SafeFileHandle owns the handle,
        /// so disposing the returned stream closes it.
        /// </summary>
        private WorkingCopyHandle DoCopyFromSnapshot(string filePath, Guid postulatedCopyId, Guid snapshotId)
        {
            VssSnapshotProperties snapshotProperties = _cache.GetSnapshotProperties(snapshotId);
            String shadowCopyPath = SCMPathsHelper.GetShadowCopyPathInSnapshot(filePath, snapshotProperties.SnapshotDeviceObject);
            Guid copyId = postulatedCopyId;
            IntPtr readHandle = NativeMethods.CreateFile(shadowCopyPath, FileAccess.Read, FileShare.Read, IntPtr.Zero, FileMode.Open, 0, IntPtr.Zero);
            // Both zero and the invalid handle value -1 fail this test.
            if (readHandle.ToInt64() <= 0)
                throw new UnableToAccessShadowCopyException(filePath, Marshal.GetLastWin32Error());
            var copyStream = new FileStream(new Microsoft.Win32.SafeHandles.SafeFileHandle(readHandle, true), FileAccess.Read);
            // The modification time is read through the snapshot handle, not from the live file.
            var result = new WorkingCopyHandle(copyStream, copyId, snapshotId, SCMPathsHelper.GetLastModificationTime(readHandle));
            _logger.Info(String.Format("Returning working copy for file {0}, from snapshot {1}, with GUID {2}", filePath, snapshotId, copyId));
            return result;
        }
        /// <summary>
        /// Probes for the file by opening it through the snapshot device path. The handle is closed
        /// at once, and only whether the open returned a positive value matters.
        /// </summary>
        private bool ContainsFileInSnapshot(string snapshotPath, string filePath)
        {
            var handle = NativeMethods.CreateFile(SCMPathsHelper.GetShadowCopyPathInSnapshot(filePath, snapshotPath), FileAccess.Read, FileShare.ReadWrite, IntPtr.Zero, FileMode.Open, 0, IntPtr.Zero);
            var res = handle.ToInt64();
            NativeMethods.CloseHandle(handle);
            if (res <= 0)
                return false;
            else
                return true;
        } 
        /// <summary>
        /// Looks at the snapshot already recorded for this transfer group. A snapshot that has
        /// vanished or is too old for the file is removed from the cache and reported as not found,
        /// and one of another volume is reported as not found. A live snapshot of the file's volume
        /// that lacks the file throws instead, so no other snapshot is tried.
        /// </summary>
        private bool TryFindBoundedSnapshot(string filePath, out Guid foundSnapshotId, ITransferGroup transferGroup)
        {
            string originalFileRoot =  Path.GetPathRoot(filePath);
            string originalFileVolumeGuid = SCMPathsHelper.GetVolumeUUIDFromRoot(originalFileRoot);

            foundSnapshotId = Guid.Empty;
            // Reads the group's recorded snapshot id inside the storage's exclusive section;
            // Guid.Empty means the group has no snapshot yet.
            Guid usedSnapshotId = _storage.ExclusivelyForStorageOrCache(() => _storage.GetSnapshotUsedByGroup(transferGroup.TransferGroupId));
            if (usedSnapshotId == Guid.Empty)
                return false;
            var props = _cache.GetSnapshotProperties(usedSnapshotId);
            if (!SCMPathsHelper.SnapshotExists(props))
            {

                _cache.DeleteSnapshotAndUncacheIt(props.SnapshotId);
                return false;
            }

            // The snapshot's original volume name is compared with the identifier derived from the
            // file's root, so a group's snapshot of C: is not used for a file on D:.
            if (!props.OriginalVolumeName.Equals(originalFileVolumeGuid))
                return false;
            if (!ContainsFileInSnapshot(props.SnapshotDeviceObject, filePath))
                throw new SnapshotDoesntContainFileException(filePath);

            if (!SCMActionHelper.CanUseSoOldShadowCopy(props.SnapshotDeviceObject, filePath))
            {
                _cache.DeleteSnapshotAndUncacheIt(props.SnapshotId);
                return false;
            }

            foundSnapshotId = usedSnapshotId;
            return true;
        } 
        /// <summary>
        /// Scans every cached snapshot for one that is on the file's volume, contains the file and
        /// is not too old. All three checks run for every snapshot, and when several qualify the
        /// last one visited wins. A hit is then checked for still existing and recorded in storage
        /// as used by the transfer group.
        /// </summary>
        private bool TryFindExistingSnapshot(string filePath, out Guid foundSnapshotId, ITransferGroup transferGroup)
        {
            string originalFileRoot = Path.GetPathRoot(filePath);
            string originalFileVolumeGuid = SCMPathsHelper.GetVolumeUUIDFromRoot(originalFileRoot);

            Guid foundSnapshotIdInternal = Guid.Empty;
            _cache.DoOnAllIBardSnapshots((VssSnapshotProperties snapshotProperties) =>
            {
                bool originalVolumesMatch = snapshotProperties.OriginalVolumeName.Equals(originalFileVolumeGuid);
                bool snapshotContainsFile = ContainsFileInSnapshot(snapshotProperties.SnapshotDeviceObject, filePath);
                bool snapshotNotTooOld = SCMActionHelper.CanUseSoOldShadowCopy(snapshotProperties.SnapshotDeviceObject, filePath);
                if (originalVolumesMatch && snapshotContainsFile && snapshotNotTooOld)
                    foundSnapshotIdInternal = snapshotProperties.SnapshotId;
            });
            foundSnapshotId = foundSnapshotIdInternal;
            if (foundSnapshotId == Guid.Empty)
                return false;

            // The existence check comes after the scan; a vanished snapshot is removed from the
            // cache, and CreateNewCopy then falls through to making a new one.
            VssSnapshotProperties props = _cache.GetSnapshotProperties(foundSnapshotId);
            if (!SCMPathsHelper.SnapshotExists(props))
            {
                _cache.DeleteSnapshotAndUncacheIt(props.SnapshotId);
                return false;
            }
            _storage.ExclusivelyForStorageOrCacheVoid(() =>
            {
                // The usage row refers to the storage record's own Id, looked up by GUID, not to
                // the VSS snapshot GUID.
                var data = new SnapshotUsageData(_storage.GetSnapshotByGuid(foundSnapshotIdInternal).Id, transferGroup.TransferGroupId);
                _storage.AddSnapshotUsage(data);
            });
            return true;
        }

        private void HandleVssError(string fileName, VssError error, SnapshotCreationPhase phase)
        {
            if (error == VssError.E_OUTOFDISKSPACE)
                throw new NotEnoughDiskSpaceToCreateSnapshotException(fileName);

            throw new VSSNotRecognizedException(fileName, String.Format("[error = {0}, phase = {1}]", error.ToString(), phase.ToString()));
        }

        /// <summary>
        /// Polls once per second. The loop runs from timeout down to zero inclusive, so 180000 ms
        /// gives 181 checks and about 181 s of sleep. Each check throws WorkingCopyAbortedException
        /// if the token is invalid, the manager is stopped or the stop handle is signalled;
        /// WaitOne(0) tests the handle without blocking.
        /// </summary>
        private void WaitWithRespectToUserAborting(string filePath, WaitHandle outsideStop, int timeout, ITransferToken token)
        {
            for (int i = timeout; i >= 0; i -= 1000)
            {
                lock (outsideStop)
                {
                    if (!token.IsValid || !IsStarted || outsideStop.WaitOne(0))
                        throw new WorkingCopyAbortedException(filePath);
                }
                Thread.Sleep(1000);
            }
        }
        /// <summary>
        /// Wait before retrying after a VSS resource-limit error: three minutes, i.e. 180000 ms.
        /// </summary>
        private static int SnapshotInProgressWaitingInMiliseconds = (int)TimeSpan.FromMinutes(3).TotalMilliseconds;
        /// <summary>
        /// Outcome of one snapshot attempt: a completed value, a retryable failure carrying how
        /// long to wait, or a final failure. The implicit conversion lets TryCompleteSnapshotAction
        /// return a completed result as a plain T.
        /// </summary>
        private class SnapshotActionCompletedResult<T>
        {
            private readonly T _result;
            public static implicit operator T(SnapshotActionCompletedResult<T> result)
            {
                return result._result;
            }

            private readonly int _waitTimeout;
            private readonly Exception _exception;
            private readonly bool _completed;
            private readonly bool _retry;
            public SnapshotActionCompletedResult(T result)
            {
                _result = result;
                _completed = true;
            }

            public SnapshotActionCompletedResult(int waitTimeout, Exception e)
            {
                _waitTimeout = waitTimeout;
                _exception = e;
                _completed = false;
                _retry = true;
            }

            /// <summary>
            /// Final failure: _completed and _retry both stay false, so the retry loop throws on
            /// the first such result.
            /// </summary>
            public SnapshotActionCompletedResult(Exception e)
            {
                _exception = e;
                _retry = false;
            }

            public int WaitTimeout
            {
                get { return _waitTimeout; }
            }

            /// <summary>
            /// Always throws, wrapping the stored cause in UnableToCreateWorkingCopyException.
            /// </summary>
            public void ThrowException(string fileName)
            {
                throw new UnableToCreateWorkingCopyException(fileName, _exception);
            }

            public bool Completed
            {
                get { return _completed; }
            }

            public bool Retry
            {
                get { return _retry; }
            }
        }
        /// <summary>
        /// Declared in the order the creation steps run. CreateNewSnapshotForInside compares phases
        /// with &gt;= and &lt;, so reordering members changes which failures abort the backup.
        /// </summary>
        private enum SnapshotCreationPhase
        {
            InitializedForBackup,
            ContextSet,
            StateSet,
            WriterDataGathered,
            SnapshotSetStarted,
            VolumeAdded,
            PreparedForBackup,
            SnapshotDone,
            EverythingDone
        }
        /// <summary>
        /// Runs codePassage until it completes and returns its value. A retryable result first
        /// waits WaitTimeout, which can be aborted; a final result or the last attempt throws
        /// through ThrowException. An exception thrown straight out of codePassage is retried at
        /// once without waiting unless attempts are used up. WorkingCopyAbortedException always
        /// passes through, so a stop is never retried.
        /// </summary>
        private T TryCompleteSnapshotAction<T>(string fileName, WaitHandle outsideStop, ITransferToken token, ITransferGroup transferGroup, int maxAttemptAmount, Func<SnapshotActionCompletedResult<T>> codePassage)
        {
            int attemptLeft = maxAttemptAmount;
            while (true)
            {
                attemptLeft--;
                bool finalFailure = false;
                try
                {
                    var result = codePassage.Invoke();
                    if (result.Completed)
                        return result;
                    if (attemptLeft == 0 || !result.Retry)
                    {
                        finalFailure = true;
                        // The thrown exception lands in the catch below, where finalFailure makes
                        // it rethrow instead of trying again.
                        result.ThrowException(fileName);
                    }
                    else
                        WaitWithRespectToUserAborting(fileName, outsideStop, result.WaitTimeout, token);
                }
                catch (WorkingCopyAbortedException)
                {
                    throw;
                }
                catch (Exception)
                {
                    if (attemptLeft == 0 || finalFailure)
                        throw;
                    else
                        continue;
                }
            }
        }
        /// <summary>
        /// Bridges the upload-stopped event to a manual-reset handle that the retry wait polls. The
        /// handler is removed in finally so it is not left attached after the call.
        /// </summary>
        private Guid CreateNewSnapshotFor(string filePath, ITransferGroup transferGroup, ITransferToken token)
        {
            EventWaitHandle outSideStopMonitor = new EventWaitHandle(false, EventResetMode.ManualReset);

            EventHandler<EventArgs> handler = (sender, args) => outSideStopMonitor.Set();
            _statistics.UploadSessionStopped += handler;
            try
            {
                return CreateNewSnapshotForInside(filePath, transferGroup, token, outSideStopMonitor);
            }
            finally
            {
                _statistics.UploadSessionStopped -= handler;
            }
        }
        private Guid CreateNewSnapshotForInside(string filePath, ITransferGroup transferGroup, ITransferToken token, WaitHandle stopMonitor)
        {
            return TryCompleteSnapshotAction(filePath, stopMonitor, token, transferGroup, MaxSnapshotCreatingRetriesAmount, () =>
            {
                // Every attempt, retries included, first has the cache clean up unused copies and
                // snapshots.
                _cache.CleanUpUnusedCopiesAndSnapshots();
                
               // On Windows XP and older, the cache's DeleteAllSnapshots is called for the file's
               // volume root before a new snapshot is made.
               if(!WindowsVersioning.IsSystemHigherThanWindowsXP())
                   _cache.DeleteAllSnapshots(Path.GetPathRoot(filePath));

                var backupComponents = _vssImplementation.CreateVssBackupComponents();
                backupComponents.InitializeForBackup(null);
                // phase advances only after each step returns, so it names the last completed
                // step. For example, if PrepareForBackup throws, phase is VolumeAdded and the
                // finally aborts the backup.
                SnapshotCreationPhase phase = SnapshotCreationPhase.InitializedForBackup;
                Guid newSnapshotGUID = Guid.Empty;
                try
                {
                    SCMActionHelper.SetDefaultSnapshotContext(backupComponents);
                    phase = SnapshotCreationPhase.ContextSet;

                    backupComponents.SetBackupState(false, true, VssBackupType.Full, false);
                    phase = SnapshotCreationPhase.StateSet;

                    backupComponents.GatherWriterMetadata();
                    phase = SnapshotCreationPhase.WriterDataGathered;
                    
                    backupComponents.StartSnapshotSet();
                    phase = SnapshotCreationPhase.SnapshotSetStarted;
                    
                    // Adds the whole volume root, e.g. C:\ for C:\data\a.txt. The returned GUID is
                    // the snapshot id used from here on.
                    newSnapshotGUID = backupComponents.AddToSnapshotSet(Path.GetPathRoot(filePath));
                    phase = SnapshotCreationPhase.VolumeAdded;

                    // Handed to the cache, keyed by the new snapshot id, before the remaining
                    // steps; it is not disposed here.
                    _cache.SaveBackupComponentsFromGarbageCollection(newSnapshotGUID, backupComponents);

                    backupComponents.PrepareForBackup();
                    phase = SnapshotCreationPhase.PreparedForBackup;
                    
                    backupComponents.DoSnapshotSet();
                    _logger.Info(String.Format("Created snapshot with guid: {0} for file {1}", newSnapshotGUID, filePath));
                    phase = SnapshotCreationPhase.SnapshotDone;
                    
                    var snapshotDescription = new SnapshotData(newSnapshotGUID, DateTime.Now);
                    // SnapshotId is set again after AddSnapshotAndCacheIt, so the usage carries
                    // the description's Id as it stands after the snapshot is added.
                    var snapshotUsage = new SnapshotUsageData(snapshotDescription.Id, transferGroup.TransferGroupId);
                    _storage.ExclusivelyForStorageOrCacheVoid(() =>
                    {
                        _cache.AddSnapshotAndCacheIt(newSnapshotGUID, snapshotDescription, backupComponents.GetSnapshotProperties(newSnapshotGUID));
                        snapshotUsage.SnapshotId = snapshotDescription.Id;
                        _storage.AddSnapshotUsage(snapshotUsage);
                    });
                    phase = SnapshotCreationPhase.EverythingDone;

                    return new SnapshotActionCompletedResult<Guid>(newSnapshotGUID);
                }
                catch (VssMaximumNumberOfVolumesReachedException e)
                {
                    // The three resource-limit errors become retryable results that wait three
                    // minutes before the next attempt.
                    return new SnapshotActionCompletedResult<Guid>(SnapshotInProgressWaitingInMiliseconds, new VSSOutOfResourceException(filePath, e));
                }
                catch (VssSnapshotSetInProgressException e)
                {
                    return new SnapshotActionCompletedResult<Guid>(SnapshotInProgressWaitingInMiliseconds, new VSSOutOfResourceException(filePath, e));
                }
                catch (VssMaximumNumberOfSnapshotsReachedException e)
                {
                    return new SnapshotActionCompletedResult<Guid>(SnapshotInProgressWaitingInMiliseconds, new VSSOutOfResourceException(filePath, e));
                }
                catch (VssBadStateException e)
                {
                     // A bad state is not retried, so TryCompleteSnapshotAction throws at once.
                     return new SnapshotActionCompletedResult<Guid>(new VSSNotRecognizedException(filePath, e.Message));
                }
                finally
                {
                    // A failure after SnapshotDone, such as in the storage update, leaves the
                    // created snapshot in place without aborting.
                    if (phase != SnapshotCreationPhase.EverythingDone)
                    {
                        // The backup is aborted when failure happens after the set starts and
                        // before the snapshot is done.
                        if (phase >= SnapshotCreationPhase.SnapshotSetStarted && phase < SnapshotCreationPhase.SnapshotDone)
                            backupComponents.AbortBackup();
                    }
                }
            });
        }

        /// <summary>
        /// Creates a snapshot of the file's volume, confirms the file is visible in it, then opens
        /// it the same way as a reused snapshot. A missing file throws
        /// SnapshotDoesntContainFileException rather than retrying.
        /// </summary>
        private WorkingCopyHandle DoCopyFromNewSnapshot(string filePath, Guid postulatedGuid, ITransferGroup transferGroup, ITransferToken token)
        {
            Guid newSnapshotGuid = CreateNewSnapshotFor(filePath, transferGroup, token);
            VssSnapshotProperties description = _storage.ExclusivelyForStorageOrCache(() => _cache.GetSnapshotProperties(newSnapshotGuid));
            if (!ContainsFileInSnapshot(description.SnapshotDeviceObject, filePath))
                throw new SnapshotDoesntContainFileException(filePath);
            return DoCopyFromSnapshot(filePath, postulatedGuid, newSnapshotGuid);
        }

        /// <summary>
        /// Prefers reuse in a fixed order: the group's recorded snapshot, then any suitable cached
        /// one, then a new snapshot.
        /// </summary>
        private WorkingCopyHandle CreateNewCopy(string filePath, Guid postulatedGuid, ITransferGroup transferGroup, ITransferToken token)
        {
            Guid foundSnapshotId;
            if (TryFindBoundedSnapshot(filePath, out foundSnapshotId, transferGroup))
                return DoCopyFromSnapshot(filePath, postulatedGuid, foundSnapshotId);

            if (TryFindExistingSnapshot(filePath, out foundSnapshotId, transferGroup))
                return DoCopyFromSnapshot(filePath, postulatedGuid, foundSnapshotId);

            return DoCopyFromNewSnapshot(filePath, postulatedGuid, transferGroup, token);
        }
        /// <summary>
        /// Compares byte by byte. Arrays of different length are unequal, and a null argument
        /// throws NullReferenceException.
        /// </summary>
        private bool ArrayEquals(byte[] array1, byte[] array2)
        {
            if (array1.Length != array2.Length)
                return false;

            for (int i = 0; i < array1.Length; i++)
                if (array1[i] != array2[i])
                    return false;
            return true;
        }
        /// <summary>
        /// Reuses a stored working copy only when its description exists, its file opens and its
        /// hash matches the stored sum. Otherwise the stale description is deleted and a new copy
        /// is made under the same GUID, so callers keep the id they passed.
        /// </summary>
        private WorkingCopyHandle RenewOrCreateNewWorkingCopyInternal(string filePath, Guid workingCopy, ITransferGroup transferGroup, ITransferToken token)
        {
            WorkingCopyData description = _storage.ExclusivelyForStorageOrCache(() => _storage.GetWorkingCopyDescriptionByGuid(workingCopy));
            if (description == null)
                return CreateNewCopy(filePath, workingCopy, transferGroup, token);

            FileStream stream;
            try
            {
                // File.Open with only a mode opens read-write with no sharing. An IOException,
                // which includes a missing file, sends the request on to a fresh copy.
                stream = File.Open(SCMPathsHelper.GetWorkingCopyFileName(_configuration.WorkingCopyArea, transferGroup.TransferGroupId, description.Id), FileMode.Open);
            }
            catch (IOException)
            {
                _storage.ExclusivelyForStorageOrCacheVoid(() => _storage.DeleteWorkingCopyDescriptionByGuid(workingCopy));
                return CreateNewCopy(filePath, workingCopy, transferGroup, token);
            }
            byte[] hashInRealTime = SCMActionHelper.CalculateHashSumFromStream(stream);
            if (!ArrayEquals(hashInRealTime, description.CopyHashSum))
            {
                stream.Dispose();
                _storage.ExclusivelyForStorageOrCacheVoid(() => _storage.DeleteWorkingCopyDescriptionByGuid(workingCopy));
                return CreateNewCopy(filePath, workingCopy, transferGroup, token);
            }
            // The open stream goes to the caller, who owns it. The timestamp is the working copy
            // file's last write time.
            return new WorkingCopyHandle(stream, workingCopy, description.UnderlyingSnapshot, File.GetLastWriteTime(SCMPathsHelper.GetWorkingCopyFileName(_configuration.WorkingCopyArea, transferGroup.TransferGroupId, description.Id)));
        }
        #endregion
        /// <summary>
        /// Entry point for copy requests. _operationalLock lets one request run at a time,
        /// including any waits between snapshot attempts. The locked-file action is read on each
        /// call, so a profile change applies to the next request.
        /// </summary>
        internal WorkingCopyHandle RenewOrCreateNewWorkingCopy(string filePath, Guid workingCopy, ITransferGroup transferGroup, ITransferToken token)
        {
            lock (_operationalLock)
            {
                if (_configuration.WhenFileLockedAction != LockedFilesAction.UseShadowCopy)
                    throw new UserDecidedNotToDoWorkingCopiesException(filePath);
                return RenewOrCreateNewWorkingCopyInternal(filePath, workingCopy, transferGroup, token);
            }
        }
        #region constructors

        /// <summary>
        /// Checks three dependencies for null, copies the profile settings and subscribes to their
        /// changes, verifies the working-copy drive, then loads VSS. VssUnexpectedErrorException
        /// and FileNotFoundException end construction with VSS-specific exceptions, while an
        /// unsupported OS or a COMException leaves _vssSupported false and the object usable.
        /// </summary>
        public ShadowCopyManager(ILoggedUserContext userContext, ISynchronizationDatabase synchroDatabase, CoreStructure.Configuration.ProfileConfiguration configuration, IUploadTasksStatistics statistics, NLog.ILogger logger)
        {
            if (synchroDatabase == null)
                throw new ArgumentNullException(nameof(synchroDatabase));
            if (configuration == null)
                throw new ArgumentNullException(nameof(configuration));
            if (statistics == null)
                throw new ArgumentNullException(nameof(statistics));

            _storage = new LocalDatabaseDescriptionStorage(synchroDatabase);
            _configuration = new ShadowCopyManagerConfiguration(configuration);
            configuration.ConfigurationChanged += _Configuration_ConfigurationChanged;
            _statistics = statistics;
            _logger = logger;
            _loggedUserContext = userContext;
            PrepareTemporaryDirDrive();

            try
            {
                _vssImplementation = VssUtils.LoadImplementation();
                if (_vssImplementation == null)
                    throw new Alphaleonis.Win32.Vss.VssUnexpectedErrorException("Unexpected error ocurred while trying to load VSS implementation.");
                _vssSupported = true;
            }
            catch (Alphaleonis.Win32.Vss.VssUnexpectedErrorException)
            {
                _vssSupported = false;
                throw new VSSSupportLoadingException("Unexpected error ocurred while trying to load VSS implementation.");
            }
            catch (Alphaleonis.Win32.Vss.UnsupportedOperatingSystemException)
            {
                _vssSupported = false;
            }
            catch (FileNotFoundException e)
            {
                _vssSupported = false;
                throw new VSSImplementationDamagedException(VssUtils.GetPlatformSpecificAssemblyName().Name, e);
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                _logger.Error(e);
                _vssSupported = false;
            }
        }

        #endregion
        #region public methods

        /// <summary>
        /// Must run once after construction and before any copy request. It builds the cache only
        /// when VSS is supported and marks the manager started; a second call throws
        /// InvalidOperationException.
        /// </summary>
        public void Initialize()
        {
            if (_initialized)
                throw new InvalidOperationException("ShadowCopyManager already initialized");

            if (_vssSupported)
            {
                _cache = new SnapshotAndWorkingCopiesCache(_statistics, _storage, _vssImplementation, _configuration);
            }
            _initialized = true;
            IsStarted = true;
        }

        /// <summary>
        /// Clearing the started flag makes any running retry wait throw WorkingCopyAbortedException
        /// at its next one-second check; the cache's ReleaseComponentsHeap is then called.
        /// </summary>
        public void Stop()
        {
            IsStarted = false;
            if (_cache != null)
                _cache.ReleaseComponentsHeap();
        }
        #endregion

        #region IBackupChecker Members

        /// <summary>
        /// Fixed at construction; false when loading VSS failed without throwing.
        /// </summary>
        public bool IsVssSupported
        {
            get { return _vssSupported; }
        }

        #endregion
    }
}
