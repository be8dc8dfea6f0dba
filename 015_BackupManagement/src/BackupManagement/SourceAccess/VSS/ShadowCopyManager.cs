/*
 * Produces read-only working copies of files from Volume Shadow Copy snapshots, so that files in
 * use can still be backed up. A caller passes a copy id to RenewOrCreateNewWorkingCopy. The
 * manager either reopens a stored copy whose hash still matches the recorded hash, or falls back
 * through three sources in turn: the snapshot recorded for the transfer group, any cached snapshot
 * that holds the file, and a new snapshot created with retries. Snapshot and copy descriptions
 * live in a storage object built on the synchronization database. Live snapshot properties and
 * backup components are held in a cache that exists only when VSS loaded.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Alphaleonis.Win32.Vss;
using BackupManagement.SourceAccess.VSS.CopyDescriptors;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.FunctionalSubsystems.WorkingCopies;
using CoreStructure.FunctionalSubsystems.WorkingCopies.Exceptions;
using CoreStructure.Configuration;
using CoreStructure.TransferTasksManagement;
using CoreStructure.WindowsServices;
using Helpers;
using TransferGroupsComponents;
using NLog;

namespace BackupManagement.SourceAccess.VSS
{
	public class ShadowCopyManager : IShadowCopyManager
	{
		/// <summary>
		/// Held for the whole of each RenewOrCreateNewWorkingCopy call, so only one working copy is
		/// looked up or created at a time.
		/// </summary>
		private object _operationalLock = new object();
		private IVssFactory _vssImplementation;
		private IDescriptionsStorage _storage;
		/// <summary>
		/// Guards _isStarted, which Stop writes and WaitWithRespectToUserAborting reads between its
		/// one-second sleeps.
		/// </summary>
		private object _startedLock = new object();
		private ShadowCopyManagerConfiguration _configuration;
		private IUploadTasksStatistics _statistics;
		/// <summary>
		/// Created by Initialize only when VSS loaded and stays null otherwise; Stop checks it for
		/// null before use.
		/// </summary>
		private SnapshotAndWorkingCopiesCache _cache;
		/// <summary>
		/// Set true only after a VSS factory was obtained; IsVssSupported exposes it.
		/// </summary>
		private bool _vssSupported;
		private bool _initialized;

		/// <summary>
		/// True from Initialize until Stop; once false, any pending retry wait throws
		/// WorkingCopyAbortedException at its next check.
		/// </summary>
		private bool IsStarted
		{
			get
			{
				lock (_startedLock)
					return _isStarted;
			}
			set
			{
				lock (_startedLock)
					_isStarted = value;
			}
		}

		private bool _isStarted;

		
		/// <summary>
		/// Attempt budget TryCompleteSnapshotAction gets when creating a snapshot: at most five
		/// runs of the creation delegate, with waits between transient failures.
		/// </summary>
		private const int MaxSnapshotCreatingRetriesAmount = 5;

		private ILogger _logger;


		// ReSharper disable once InconsistentNaming
		private readonly IWindowsTokensService _windowsTokensService;

		internal ShadowCopyManagerConfiguration Configuration => _configuration;


		/// <summary>
		/// Checks that the root of the configured working copy area matches the root directory of
		/// some drive, ignoring case. A missing drive is only logged; nothing is thrown or created.
		/// For example, an area of D:\Temp\WC has root D:\ and passes if DriveInfo lists D:\.
		/// </summary>
		private void PrepareTemporaryDirDrive()
		{
			var drives = DriveInfo.GetDrives();
			var temporaryDirDrive = Path.GetPathRoot(_configuration.WorkingCopyArea);

			foreach (var drive in drives)
			{
				if (String.Compare(drive.RootDirectory.FullName, temporaryDirDrive, StringComparison.InvariantCultureIgnoreCase) == 0)
					return;
			}
			_logger.Warn("{message}", "Unable to find temporary directory - " + _configuration.WorkingCopyArea);
		}


		/// <summary>
		/// Deletes every snapshot the backup components report, forcing deletion; a failure on one
		/// snapshot is logged and the loop continues with the rest.
		/// </summary>
		private void ClearAllSnapshots()
		{
			using (var vss = _vssImplementation.CreateVssBackupComponents())
			{
				// Backup components have to be initialized before snapshots can be queried or
				// deleted.
				vss.InitializeForBackup(null);
				foreach (var snapshotProperties in vss.QuerySnapshots())
				{
					try
					{
						vss.DeleteSnapshot(snapshotProperties.SnapshotId, true);
					}
					catch (Exception exception)
					{
						_logger.Error(exception);
					}
				}
			}
		}

		/// <summary>
		/// Reloads settings into the same ShadowCopyManagerConfiguration instance, so code holding
		/// that instance sees later profile edits.
		/// </summary>
		private void _Configuration_ConfigurationChanged(Object sender, ConfigurationChangedEventArgs args) =>
			_configuration.LoadFromProfileConfiguration(args.Configuration);

		/// <summary>
		/// Rejects a null database, configuration or statistics; logger and tokens service are
		/// stored as given. Any failure while loading VSS is caught and logged. The manager then
		/// stays usable with IsVssSupported false, and it is neither initialized nor started.
		/// </summary>
		public ShadowCopyManager(ISynchronizationDatabase synchroDatabase, ProfileConfiguration configuration, IUploadTasksStatistics statistics, ILogger logger, 
			// ReSharper disable once InconsistentNaming
			IWindowsTokensService windowsTokensService)
		{
			if (synchroDatabase == null) throw new ArgumentNullException("synchroDatabase");
			if (configuration == null) throw new ArgumentNullException("configuration");
			if (statistics == null) throw new ArgumentNullException("statistics");
			_storage = new LocalDatabaseDescriptionStorage(synchroDatabase);
			_configuration = new ShadowCopyManagerConfiguration(configuration);
			// The handler is never detached here, so the profile configuration keeps a reference
			// to this manager.
			configuration.ConfigurationChanged += _Configuration_ConfigurationChanged;
			_statistics = statistics;

			_logger = logger;
			_windowsTokensService = windowsTokensService;

			// Runs before VSS loading, so a missing drive is reported even when VSS turns out to
			// be unavailable.
			PrepareTemporaryDirDrive();

			try
			{
				_vssImplementation = VssFactoryProvider.Default.GetVssFactory();
				// A null factory is turned into the same exception type, so it is handled by the
				// first catch below.
				if (_vssImplementation == null)
					throw new VssUnexpectedErrorException("Unexpected error ocurred while trying to load VSS implementation.");
				_vssSupported = true;
				// Reached only when the factory loaded; on any caught failure below, neither the
				// cache nor the started flag is set.
				Initialize();
			}
			catch (VssUnexpectedErrorException )
			{
				_vssSupported = false;
				_logger.Warn("{message}", "Unexpected error ocurred while trying to load VSS implementation.");
			}
			catch (UnsupportedOperatingSystemException)
			{
				_vssSupported = false;
				_logger.Warn("{message}", "VSS unsupported operating system exception");
			}
			catch (FileNotFoundException)
			{
				_vssSupported = false;
				const String message = "Implementacja biblioteki AplhaVSS jest uszkodzona. Nie udało się odnaleźć pliku. Program będzie kontynuował pracę bez wsparcia usługi VSS.";
				_logger.Warn("{message}", string.Format(message));
			}
			catch (COMException exception)
			{
				_logger.Error(exception);
				_vssSupported = false;
			}
			catch (Exception exception)
			{
				_logger.Error("{message} {ex}", "Unexpected Vss exception", exception.Message);
				_vssSupported = false;
			}
		}

		/// <summary>
		/// The constructor already calls this after VSS loads, so a second call throws. When VSS
		/// failed to load, a call still marks the manager initialized and started, but no cache is
		/// created.
		/// </summary>
		public void Initialize()
		{
			if (_initialized)
				throw new InvalidOperationException("ShadowCopyManager already initialized");
			if (_vssSupported)
				_cache = new SnapshotAndWorkingCopiesCache(_statistics, _storage, _vssImplementation, _configuration);
			_initialized = true;
			IsStarted = true;
		}

		/// <summary>
		/// Opens the file's counterpart inside a cached snapshot through native CreateFile, with
		/// read access and read sharing. The raw handle is wrapped in a FileStream. The result
		/// carries the caller's postulated copy id, the snapshot id and the last modification time
		/// read through that handle. The snapshot must already be cached, because its device object
		/// forms the path.
		/// </summary>
		private WorkingCopyHandle DoCopyFromSnapshot(string filePath, Guid postulatedCopyId, Guid snapshotId)
		{
			var snapshotProperties = _cache.GetSnapshotProperties(snapshotId);
			string shadowCopyLocation = SCMPathsHelper.GetShadowCopyPathInSnapshot(filePath, snapshotProperties.SnapshotDeviceObject);
			var newWorkingCopyGuid = postulatedCopyId;

			FileAccess miscFileAccess = FileAccess.Read;
			FileShare miscFileShare = FileShare.Read;
			FileAttributes miscFileAttributes = 0;

			IntPtr workingCopyHandle = NativeMethods.CreateFile(shadowCopyLocation, miscFileAccess, miscFileShare, IntPtr.Zero, FileMode.Open, miscFileAttributes, IntPtr.Zero);
			// CreateFile reports failure as INVALID_HANDLE_VALUE (-1), so any non-positive value
			// counts as failure, and the Win32 error code goes into the exception.
			if (workingCopyHandle.ToInt64() <= 0)
				throw new UnableToAccessShadowCopyException(filePath, Marshal.GetLastWin32Error());
			// The SafeFileHandle is created with ownsHandle true, so disposing the stream closes
			// the native handle.
			WorkingCopyHandle descriptor = new WorkingCopyHandle(new FileStream(new Microsoft.Win32.SafeHandles.SafeFileHandle(workingCopyHandle, true), FileAccess.Read), newWorkingCopyGuid, snapshotId, SCMPathsHelper.GetLastModificationTime(workingCopyHandle));
            _logger.Info("{message} {File} {Snapshot} {GUID}", "Returning working copy", filePath, snapshotId, newWorkingCopyGuid);
			return descriptor;
		}

		/// <summary>
		/// Searches given snapshot to find shadow copy of a file.
		/// Returns true if the file has been found.
		/// </summary>
		/// <param name="snapshotPath">A snapshot path.</param>
		/// <param name="filePath">A desired file path.</param>
		/// <returns>True if the file has been found.</returns>
		private bool ContainsFileInSnapshot(string snapshotPath, string filePath)
		{
			// Tests existence by opening the file: the handle is closed at once, and only its
			// numeric value is kept, a positive value meaning the open succeeded. Sharing here is
			// ReadWrite, while DoCopyFromSnapshot opens with Read sharing.
			FileAccess miscFileAccess = FileAccess.Read;
			FileMode miscFileOpenMode = FileMode.Open;
			FileShare miscFileShareType = FileShare.ReadWrite;
			FileAttributes miscFileAttribute = 0;
			string shadowCopyPath = SCMPathsHelper.GetShadowCopyPathInSnapshot(filePath, snapshotPath);
			IntPtr shadowCopyHandle = NativeMethods.CreateFile(shadowCopyPath, miscFileAccess, miscFileShareType, IntPtr.Zero, miscFileOpenMode, miscFileAttribute, IntPtr.Zero);
			long longHandle = shadowCopyHandle.ToInt64();
			// Called whether or not the open succeeded.
			NativeMethods.CloseHandle(shadowCopyHandle);
			return longHandle > 0;
		}

		/// <summary>
		/// Performs search for bounded snapshot, which could be used for creating new working copy of given file.
		/// </summary>
		/// <param name="filePath">A path of a file that we are about to backup</param>
		/// <param name="foundSnapshotId">A guid of a snapshot audited in a database, which was the only one really existing, bounded to a given transfer group and containing shadow copy of the file</param>
		/// <param name="transferGroup">TransferGroup we are about to perform backup for</param>
		/// <returns>True if snapshot has been found.</returns>
		private bool TryFindBoundedSnapshot(string filePath, out Guid foundSnapshotId, ITransferGroup transferGroup)
		{
			// The volume GUID of the file's root is compared below with the snapshot's original
			// volume name, so a group snapshot of another volume is skipped, not deleted.
			var originalFileVolumeDriveLetter = Path.GetPathRoot(filePath);
			var originalFileVolumeGuid = SCMPathsHelper.GetVolumeUUIDFromRoot(originalFileVolumeDriveLetter);
			foundSnapshotId = Guid.Empty;
			var snapshotId = _storage.ExclusivelyForStorageOrCache(() =>
			{
				return _storage.GetSnapshotUsedByGroup(transferGroup.TransferGroupId);
			});
			if (snapshotId == Guid.Empty) return false; // nie znaleziono żadnego obciętego snapshotu powiązanego z profilem backupowym

			var snapshotProperties = _cache.GetSnapshotProperties(snapshotId);

			// A snapshot recorded in storage may no longer exist; it is then deleted from the
			// cache and this search fails, so CreateNewCopy tries the next source.
			if (!SCMPathsHelper.SnapshotExists(snapshotProperties))
			{
				_cache.DeleteSnapshotAndUncacheIt(snapshotProperties.SnapshotId);
				return false;
			}
			if (!snapshotProperties.OriginalVolumeName.Equals(originalFileVolumeGuid))
				return false;
			// Unlike the cases above, a live snapshot on the right volume that lacks the file
			// throws, which ends CreateNewCopy instead of falling through to other snapshots.
			if (!ContainsFileInSnapshot(snapshotProperties.SnapshotDeviceObject, filePath))
			{
				throw new SnapshotDoesntContainFileException(filePath);
			}

			
			// When SCMActionHelper rejects this snapshot for this file, the snapshot is deleted
			// and uncached, and the search fails.
			if (!SCMActionHelper.CanUseSoOldShadowCopy(snapshotProperties.SnapshotDeviceObject, filePath))
			{
				_cache.DeleteSnapshotAndUncacheIt(snapshotProperties.SnapshotId);
				return false;
			}

			// to jest ten moment, kiedy snapshot i plik, są dla siebie ważne
			foundSnapshotId = snapshotId;
			return true;
		}

		/// <summary>
		/// Performs search for any existing snapshot, which could be used for backup of given file.
		/// </summary>
		/// <param name="filePath">A path of a file that we are about to backup</param>
		/// <param name="foundSnapshotId">A guid of a snapshot audited in a database, which was the only one really existing, containing shadow copy of the file and matching original file volume</param>
		/// <returns>True if snapshot has been found.</returns>
		private bool TryFindExistingSnapshot(string filePath, out Guid foundSnapshotId, ITransferGroup transferGroup)
		{
			// Every cached snapshot is tested. When several pass, the one visited last wins,
			// because each match overwrites the captured id. All three checks run for every
			// snapshot, including opening the file, even when the volume does not match.
			var originalFileVolumeDriveLetter = Path.GetPathRoot(filePath);
			var originalFileVolumeGuid = SCMPathsHelper.GetVolumeUUIDFromRoot(originalFileVolumeDriveLetter);
			var foundSnapshotIdInternal = Guid.Empty;
			_cache.DoOnAllIBardSnapshots(delegate(VssSnapshotProperties snapshotProperties)
				{
					bool volumeMatchingSucceeded = snapshotProperties.OriginalVolumeName.Equals(originalFileVolumeGuid);
					bool containsFileInside = ContainsFileInSnapshot(snapshotProperties.SnapshotDeviceObject, filePath);
					bool canUseThis = SCMActionHelper.CanUseSoOldShadowCopy(snapshotProperties.SnapshotDeviceObject, filePath);

					if ((volumeMatchingSucceeded) && (containsFileInside) && (canUseThis))
					{
						foundSnapshotIdInternal = snapshotProperties.SnapshotId;
					}
				}
			);
			foundSnapshotId = foundSnapshotIdInternal;
			if (foundSnapshotId == Guid.Empty)
				return false;

			// Existence is checked again after a snapshot is chosen; a vanished snapshot is
			// deleted from the cache and the search fails.
			var snapshotProperties = _cache.GetSnapshotProperties(foundSnapshotId);
			if (!SCMPathsHelper.SnapshotExists(snapshotProperties))
			{
				_cache.DeleteSnapshotAndUncacheIt(snapshotProperties.SnapshotId);
				return false;
			}
			
			// Links the chosen snapshot to the transfer group by adding a usage record to storage.
			_storage.ExclusivelyForStorageOrCacheVoid(() =>
			{
				SnapshotData description = _storage.GetSnapshotByGuid(foundSnapshotIdInternal);
				SnapshotUsageData descriptionUsage = new SnapshotUsageData(description.Id, transferGroup.TransferGroupId);
				_storage.AddSnapshotUsage(descriptionUsage);
			});

			return true;
		}

		/// <summary>
		/// Always throws. Insufficient storage becomes NotEnoughDiskSpaceToCreateSnapshotException;
		/// any other error becomes VSSNotRecognizedException, whose message has the form [error =
		/// …, phase = …].
		/// </summary>
		private void HandleVssError(String fileName, VssError error, SnapshotCreationPhase phase)
		{
			if (error == VssError.InsufficientStorage)
			{
				throw new NotEnoughDiskSpaceToCreateSnapshotException(fileName);
			}

			throw new VSSNotRecognizedException(fileName, String.Format("[error = {0}, phase = {1}]", error.ToString(), phase.ToString()));
		}


		/// <summary>
		/// Sleeps in one-second steps for the given timeout. Before each step it checks whether the
		/// token became invalid, the manager was stopped or the outside event was set, and throws
		/// WorkingCopyAbortedException at the first such sign. The loop runs while the remaining
		/// time is zero or more, so a 180000 ms timeout gives 181 checks and sleeps, and a negative
		/// timeout returns at once.
		/// </summary>
		private void WaitWithRespectToUserAborting(String filePath, WaitHandle outsideStop, int timeout, ITransferToken token)
		{
			int toPass = timeout;
			while (toPass >= 0)
			{
				lock (outsideStop)
					if (!token.IsValid || !IsStarted || outsideStop.WaitOne(0))
						throw new WorkingCopyAbortedException(filePath);
				Thread.Sleep(1000);
				toPass -= 1000;
			}
		}

		/// <summary>
		/// Records how far snapshot creation got. The numeric order matters, because the finally
		/// block in CreateNewSnapshotForInside compares phases with &gt;= and &lt;.
		/// </summary>
		private enum SnapshotCreationPhase
		{
			InitializedForBackup = 0x00,
			ContextSet = 0x01,
			StateSet = 0x02,
			WriterDataGathered = 0x03,
			SnapshotSetStarted = 0x04,
			VolumeAdded = 0x05,
			PreparedForBackup = 0x06,
			SnapshotDone = 0x07,
			EverythingDone = 0x08
		};

		/// <summary>
		/// Three minutes: the wait before retrying after a transient VSS resource error.
		/// </summary>
		private static int SnapshotInProgressWaitingInMiliseconds = (int) TimeSpan.FromMinutes(3).TotalMilliseconds;

		/// <summary>
		/// Outcome of one attempt in TryCompleteSnapshotAction: a completed value, a retryable
		/// failure with a wait time, or a final failure. The implicit conversion lets a completed
		/// result be assigned straight to T.
		/// </summary>
		private class SnapshotActionCompletedResult<T>
		{
			 
			public static implicit operator T(SnapshotActionCompletedResult<T> result)
			{
				return result._result;
			}

			public SnapshotActionCompletedResult(T result)
			{
				this._result = result;
				_completed = true;
			}

			/// <summary>
			/// Retryable failure: TryCompleteSnapshotAction waits waitTimeout milliseconds before
			/// the next attempt, unless this was the last one.
			/// </summary>
			public SnapshotActionCompletedResult(int waitTimeout, Exception e)
			{
				_waitTimeout = waitTimeout;
				_exception = e;
				_completed = false;
				_retry = true;
			}

			/// <summary>
			/// Final failure: Completed and Retry both stay false, so TryCompleteSnapshotAction
			/// throws at once.
			/// </summary>
			public SnapshotActionCompletedResult(Exception e)
			{
				_exception = e;
				_retry = false;
			}

			public int WaitTimeout => _waitTimeout;

			/// <summary>
			/// Always throws, with the stored exception as the inner exception.
			/// </summary>
			public void ThrowException(String fileName)
			{
				throw new UnableToCreateWorkingCopyException(fileName, _exception);
			}

			public bool Completed => _completed;

			public bool Retry => _retry;

			private readonly T _result;
			private readonly int _waitTimeout;
			private readonly Exception _exception;
			private readonly bool _completed;
			private readonly bool _retry;
		}

		/// <summary>
		/// Runs the delegate up to maxAttemptAmount times. A completed result is returned. A
		/// retryable result waits its timeout, which can be aborted, before the next attempt. A
		/// final result, or a failed result on the last attempt, throws
		/// UnableToCreateWorkingCopyException. If the delegate always returns a retryable result,
		/// five attempts give four three-minute waits and the fifth result throws.
		/// </summary>
		private T TryCompleteSnapshotAction<T>(String fileName, WaitHandle outsideStop, ITransferToken token, ITransferGroup transferGroup, int
			maxAttemptAmount, Func<SnapshotActionCompletedResult<T>> codePassage)
		{
			int remains = maxAttemptAmount;
			T retValue;
			do
			{
				
				// Decremented before the attempt, so remains == 0 marks the last attempt.
				remains--;
				bool finalFailure = false;

				try
				{
					var result = codePassage();
					if (result.Completed)
					{
						// Uses the implicit conversion to unwrap the completed value.
						retValue = result;
						break;
					}
					if (remains == 0 || !result.Retry)
					{
						// not even not trying to make it again - programmer decision or just last chance
						finalFailure = true;
						result.ThrowException(fileName);
					}
					else
					{
						// after wait or anytime the task may be aborted by user, than the process should be stopped immediatelly. 
						WaitWithRespectToUserAborting(fileName, outsideStop, result.WaitTimeout, token);
					}

				}
				catch (WorkingCopyAbortedException)
				{
					// Abort exceptions from the wait pass straight through and end the retries.
					throw;
				}
				catch (Exception)
				{
					// only throw an exception if that is not a transient or task kill case
					if (remains == 0 || finalFailure)
					{
						// Other exceptions are swallowed and retried until attempts run out; the one
						// from ThrowException on a final result is rethrown at once.
						throw;
					}
				}
			} while (true);
			return retValue;
		}


		/// <summary>
		/// Bridges the statistics' UploadSessionStopped event to a manual-reset wait handle that
		/// retry waits poll. The handler is detached in finally, so later session stops no longer
		/// set it. Unencrypted files are snapshotted under the current identity; otherwise the work
		/// runs impersonating the token returned by GetSystemToken.
		/// </summary>
		private Guid CreateNewSnapshotFor(String filePath, ITransferGroup transferGroup, ITransferToken token, bool isNotEncrypted)
		{
			var outSideStopMonitor = new EventWaitHandle(false, EventResetMode.ManualReset);
			EventHandler<EventArgs> outsideStop = (o, args) => { outSideStopMonitor.Set(); };
			_statistics.UploadSessionStopped += outsideStop;

			try
			{
				return isNotEncrypted ?
				CreateNewSnapshotForInside(filePath, transferGroup, token, outSideStopMonitor) :
				System.Security.Principal.WindowsIdentity.RunImpersonated(
					_windowsTokensService.GetSystemToken(), //Finalized Access Token // ReSharper disable once AccessToDisposedClosure // Done in place
					() => CreateNewSnapshotForInside(filePath, transferGroup, token, outSideStopMonitor)); 
			}
			finally
			{
				_statistics.UploadSessionStopped -= outsideStop;
			}
		} 

		private Guid CreateNewSnapshotForInside(String filePath, ITransferGroup transferGroup, ITransferToken token, WaitHandle stopMonitor)
		{

			return TryCompleteSnapshotAction(filePath, stopMonitor, token, transferGroup, MaxSnapshotCreatingRetriesAmount, delegate
			{
				// Runs on every attempt, including retries, before any new backup components are
				// created.
				_cache.CleanUpUnusedCopiesAndSnapshots();

				/* For XP deleting shadow copies from volumeshadowcopyservice is the only way to shrink shadow copies
				 * storage size (it cannot be removed in-code) */
				if (!WindowsVersioning.IsSystemHigherThanWindowsXP())
				{
					var filesVolumeDrive = Path.GetPathRoot(filePath);
					_cache.DeleteAllSnapshots(filesVolumeDrive);
				}

				// A new backup components object is created for each attempt; after the volume is
				// added, it is registered with the cache.
				IVssBackupComponents vss = _vssImplementation.CreateVssBackupComponents();
				vss.InitializeForBackup(null);

				// Starts at the first phase because InitializeForBackup already succeeded; each
				// later assignment follows the call it names.
				SnapshotCreationPhase phase = SnapshotCreationPhase.InitializedForBackup;

				Guid newSnapshotGUID = Guid.Empty;
				try
				{

					// Exceptions other than the four caught below leave the delegate.
					// TryCompleteSnapshotAction swallows them and retries at once, except on the
					// last attempt.
					try
					{
						SCMActionHelper.SetDefaultSnapshotContext(vss);
						phase = SnapshotCreationPhase.ContextSet;
						vss.SetBackupState(false, true, VssBackupType.Full, false);
						phase = SnapshotCreationPhase.StateSet;
						vss.GatherWriterMetadata();
						phase = SnapshotCreationPhase.WriterDataGathered;
						vss.StartSnapshotSet();
						phase = SnapshotCreationPhase.SnapshotSetStarted;
						// The returned GUID is the snapshot id used from here on: the cache key,
						// the storage description id and the result of this method.
						newSnapshotGUID = vss.AddToSnapshotSet(Path.GetPathRoot(filePath));
						phase = SnapshotCreationPhase.VolumeAdded;
						// Registered right after the volume is added, so the cache keeps a
						// reference to the components object after this delegate returns; Stop
						// calls ReleaseComponentsHeap on the cache.
						_cache.SaveBackupComponentsFromGarbageCollection(newSnapshotGUID, vss);

						vss.PrepareForBackup();
						phase = SnapshotCreationPhase.PreparedForBackup;
						vss.DoSnapshotSet();

						_logger.Info("{message} {NewSnapshotGUID} {File}", "Created snapshot with guid", newSnapshotGUID, filePath);

						phase = SnapshotCreationPhase.SnapshotDone;

						// The usage record is built from the description before caching. Inside
						// the exclusive block, its SnapshotId is set again from the description
						// once AddSnapshotAndCacheIt has run.
						SnapshotData snapshotDescription = new SnapshotData(newSnapshotGUID, DateTime.Now);
						SnapshotUsageData snapshotUsage = new SnapshotUsageData(snapshotDescription.Id, transferGroup.TransferGroupId);
						_storage.ExclusivelyForStorageOrCacheVoid(() =>
						{
							_cache.AddSnapshotAndCacheIt(newSnapshotGUID, snapshotDescription, vss.GetSnapshotProperties(newSnapshotGUID));
							snapshotUsage.SnapshotId = snapshotDescription.Id;
							_storage.AddSnapshotUsage(snapshotUsage);
						});
						phase = SnapshotCreationPhase.EverythingDone;

					}
					catch (VssMaximumNumberOfVolumesReachedException mvEx)
					{
						// Too many volumes, a snapshot set already in progress and too many
						// snapshots count as transient: each returns a retryable result with a
						// three-minute wait.
						return new SnapshotActionCompletedResult<Guid>(SnapshotInProgressWaitingInMiliseconds, new
							VSSOutOfResourceException(filePath, mvEx));
					}
					catch (VssSnapshotSetInProgressException sipEx)
					{
						return new SnapshotActionCompletedResult<Guid>(SnapshotInProgressWaitingInMiliseconds, new
							VSSOutOfResourceException(filePath, sipEx));
					}
					catch (VssMaximumNumberOfSnapshotsReachedException nsEx)
					{
						return new SnapshotActionCompletedResult<Guid>(SnapshotInProgressWaitingInMiliseconds,
							new VSSOutOfResourceException(filePath, nsEx));
					}
					catch (VssBadStateException bsException)
					{
						// A bad VSS state is final and is not retried.
						return new SnapshotActionCompletedResult<Guid>(new VSSNotRecognizedException(filePath, bsException.Message));
					}
				}
				finally
				{
					// AbortBackup runs when the set was started but the snapshot was not completed.
					if (phase != SnapshotCreationPhase.EverythingDone && phase >= SnapshotCreationPhase.SnapshotSetStarted && phase < SnapshotCreationPhase.SnapshotDone)
						vss.AbortBackup();
					
				}

				// Reached only when every step succeeded and the phase is EverythingDone.
				return new SnapshotActionCompletedResult<Guid>(newSnapshotGUID);
				
			});
		}

		/// <summary>
		/// Creates a snapshot of the file's volume and reads its properties from the cache. Throws
		/// SnapshotDoesntContainFileException if the file cannot be opened inside it; otherwise
		/// opens the working copy from it.
		/// </summary>
		private WorkingCopyHandle DoCopyFromNewSnapshot(string filePath, Guid postulatedGuid, ITransferGroup transferGroup, ITransferToken token, bool isNotEncrypted)
		{
			Guid newSnapshotGuid = CreateNewSnapshotFor(filePath, transferGroup, token, isNotEncrypted);
			VssSnapshotProperties shadowCopyProperties = _storage.ExclusivelyForStorageOrCache(() => _cache.GetSnapshotProperties(newSnapshotGuid));
			if (!ContainsFileInSnapshot(shadowCopyProperties.SnapshotDeviceObject, filePath))
			{
				throw new SnapshotDoesntContainFileException(filePath);
			}
			return (DoCopyFromSnapshot(filePath, postulatedGuid, newSnapshotGuid));
		}

		/// <summary>
		/// The postulated id becomes the new copy's id whichever source is used. An exception from
		/// an earlier search, such as the group's snapshot lacking the file, stops the fallback.
		/// </summary>
		private WorkingCopyHandle CreateNewCopy(String filePath, Guid postulatedGuid, ITransferGroup transferGroup, ITransferToken token, bool isNotEncrypted)
		{
			Guid snapshotGuid;
			if (TryFindBoundedSnapshot(filePath, out snapshotGuid, transferGroup))
			{
				return DoCopyFromSnapshot(filePath, postulatedGuid, snapshotGuid);
			}
			if (TryFindExistingSnapshot(filePath, out snapshotGuid, transferGroup))
			{
				return DoCopyFromSnapshot(filePath, postulatedGuid, snapshotGuid);
			}
			return DoCopyFromNewSnapshot(filePath, postulatedGuid, transferGroup, token, isNotEncrypted);
		}

		/// <summary>
		/// Compares two arrays byte by byte: different lengths give false, and two empty arrays
		/// give true.
		/// </summary>
		private bool ArrayEquals(byte[] array1, byte[] array2)
		{
			if (array1.Length != array2.Length) return false;
			for (int i = 0; i < array1.Length; i++)
			{
				if (array1[i] != array2[i]) return false;
			}
			return true;
		}

		/// <summary>
		/// Reuses a working copy only when storage has its description, the copy file opens and its
		/// hash equals the recorded one. A failed open or a hash mismatch deletes the description
		/// and creates a new copy under the same id. File.Open with only a FileMode asks for
		/// read-write access with no sharing, so a copy held open elsewhere raises IOException.
		/// </summary>
		private WorkingCopyHandle RenewOrCreateNewWorkingCopyInternal(String filePath, Guid workingCopy, ITransferGroup transferGroup, ITransferToken token, bool isNotEncrypted)
		{
			WorkingCopyData workingCopyDescription = _storage.ExclusivelyForStorageOrCache(() => _storage.GetWorkingCopyDescriptionByGuid(workingCopy));

			if (workingCopyDescription == null)
			{
				return CreateNewCopy(filePath, workingCopy, transferGroup, token, isNotEncrypted);
			}

			FileStream workingCopyFile;
			try
			{
				// Exclusive open a backup copy
				workingCopyFile = File.Open(SCMPathsHelper.GetWorkingCopyFileName(_configuration.WorkingCopyArea, transferGroup.TransferGroupId, workingCopyDescription.Id), FileMode.Open);
				
			}
			catch (IOException)
			{
				// direct access violation
				// delete this guy
				_storage.ExclusivelyForStorageOrCacheVoid(()=> _storage.DeleteWorkingCopyDescriptionByGuid(workingCopy));
				return CreateNewCopy(filePath, workingCopy, transferGroup, token, isNotEncrypted);
			}
			
			// The hash is computed from the same stream that is returned to the caller when the
			// copy is reused.
			byte[] fileHashSum = SCMActionHelper.CalculateHashSumFromStream(workingCopyFile);
			// check hash sum
			if (!ArrayEquals(fileHashSum, workingCopyDescription.CopyHashSum))
			{
				_storage.ExclusivelyForStorageOrCacheVoid(() => _storage.DeleteWorkingCopyDescriptionByGuid(workingCopy));
				return CreateNewCopy(filePath, workingCopy, transferGroup, token, isNotEncrypted);
			}

			// file unchanged - ready to return
			return (new WorkingCopyHandle(workingCopyFile, workingCopy, workingCopyDescription.UnderlyingSnapshot, File.GetLastWriteTime(SCMPathsHelper.GetWorkingCopyFileName(_configuration.WorkingCopyArea, transferGroup.TransferGroupId, workingCopyDescription.Id))));

		}

		/// <summary>
		/// Only allowed when the locked-file action is AlwaysDoWorkingCopy; otherwise throws
		/// UserDecidedNotToDoWorkingCopiesException. The check and all the work run under the
		/// operational lock.
		/// </summary>
		internal WorkingCopyHandle RenewOrCreateNewWorkingCopy(String filePath, Guid workingCopy, ITransferGroup transferGroup, ITransferToken token, bool isNotEncrypted)
		{
			lock (_operationalLock)
			{
				if (_configuration.WhenFileLockedAction != LockedFilesAction.AlwaysDoWorkingCopy)
				{
					throw new UserDecidedNotToDoWorkingCopiesException(filePath);
				}
				return RenewOrCreateNewWorkingCopyInternal(filePath, workingCopy, transferGroup, token, isNotEncrypted);
			}
		}

		/// <summary>
		/// Clearing the flag makes pending retry waits abort at their next one-second check; the
		/// null check covers managers without a cache.
		/// </summary>
		public void Stop()
		{
			IsStarted = false;
			_cache?.ReleaseComponentsHeap();
		}

		public bool IsVssSupported => _vssSupported;
	}

}
