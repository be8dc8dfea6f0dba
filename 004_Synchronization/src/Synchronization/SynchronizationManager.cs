/*
 * Keeps a set of observed synchronization roots keyed by local path, feeds them to a chain of
 * file-system observers, and runs one synchronization pass for a root on request. The constructor
 * wires everything. The chain ends up as an empty head, then the Windows watcher, then USN, then
 * active search, then two-way update. Passive observers can hand a root to active search and take
 * it back through events. A pass takes a walker lock on the root's target remote path and
 * refreshes the root from cache. It builds a connection, monitor and transfer group, then runs the
 * flow processor's steps in a fixed order under the collection's lock. SearchBackupChanges repeats
 * that pass for every root of a backup task. Start and TwoWaySyncSwitch load roots from the
 * database and control the chron servant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BaseStructures;
using Communication.FilesMicroService;
using Communication.PublicApi;
using CoreStructure;
using CoreStructure.Configuration;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TransferTasksManagement;
using Helpers;
using Helpers.Chron;
using GarraNia.Models;
using GarraNia.Paths;
using NLog;
using Synchronization.ObserversCommon;
using Synchronization.ObserversCommon.Enums;
using Synchronization.ObserversCommon.Interfaces;
using Synchronization.ObserversCommon.Models;
using Synchronization.ObserversCommon.Observers;
using Synchronization.Chronic;
using Synchronization.Interfaces;
using Synchronization.Interfaces.Creators;
using Synchronization.Interfaces.Validators;
using Synchronization.PassiveObservers;
using TransferGroupsComponents;
using Unity;
using RsyncCommunication.Exceptions;
using RsyncCommunication;

namespace Synchronization
{
	public sealed class SynchronizationManager : MarshalByRefObject, ISynchronizationManager
	{
		readonly ISynchronizationDatabase _synchronizationDatabase;
		readonly ITransferTasksManager _tasksManager;
		readonly ITransferTasksFactory _tasksFactory;
		readonly IUploadTasksStatistics _statistics;
		readonly ISynchronizationDatabaseHandlesManager _synchronizationHandlesManager;
		readonly ObserverHelper _observerHelper;
		readonly ProfileConfiguration _profileConfiguration;
		/// <summary>
		/// Shared with the factory, the observer helper and every observer. Changes go through
		/// DoExclusiveAction, and synchronization passes lock its SynchronizationObject.
		/// </summary>
		readonly ObservedRootCollection<ObservedRoot> _observedRootsCollection;
		readonly SynchronizationObjectFactory _globalFactory;
		readonly ISourceAccessManager _accessManager;
		readonly ICredentialsStore _credentialsStore;
		readonly IStreamDecoratorProviderFactory _cryptingDecorator;
		readonly IRemoteServiceClient _remoteServiceClient;
		readonly RemoteElementParser _remoteElementParser;
		readonly ActiveSearchFSObserver _activeSearchFSObserver;
		readonly TwoWayUpdateObserver _twoWayUpdateObserver;
		readonly USNObserver _usnObserver;
		readonly WindowsWatcherObserver _windowsWatcherObserver;
		/// <summary>
		/// Head of the observer chain. Root adds, removes, version changes and request enqueuing
		/// are all issued on this head rather than on a specific observer.
		/// </summary>
		readonly FSObserver _observerChain;
		readonly ILoggedUserContext _loggedUserContext;
		readonly IFileBackupMonitorProvider _fileBackupMonitorProvider;
		readonly ChronMaster _chronMaster;
		readonly SynchronizationChronServant _synchronizationServant;
		readonly ILogger _logger;
		readonly IDbOptionsProvider _dbOptionsProvider;
		/// <summary>
		/// Read once in the constructor from a freshly opened profile file, not from the injected
		/// configuration. Null counts as disabled in Start.
		/// </summary>
		readonly bool? _twoWaySyncStatus;
		/// <summary>
		/// Captured at construction. Start and TwoWaySyncSwitch hand this token to the chron
		/// master.
		/// </summary>
		readonly CancellationToken _userAuthToken;
		readonly IConnectionTester _connectionTester;
		readonly ITransferGroupInitializer _transferGroupInitializer;
		readonly IFileStateMonitorInitializer _fileStateMonitorInitializer;
		readonly ISynchronizationErrorHandler _synchronizationErrorHandler;
		readonly ISynchronizationFlowProcessor _synchronizationFlowProcessor;
		readonly IBackupPreparationService _backupPreparationService;

		public SynchronizationManager(ISourceAccessManager sourceManager, ICredentialsStore credentialsStore,
			ISynchronizationDatabase synchronizationDatabase, ITransferTasksManager tasksManager,
			ITransferTasksFactory tasksFactory, IUploadTasksStatistics statistics,
			ISynchronizationDatabaseHandlesManager synchronizationHandlesManager,
			ChronMaster chronMaster,
			ProfileConfiguration profileConfiguration, ILoggedUserContext loggedUserContext,
			IStreamDecoratorProviderFactory cryptingDecorator, IFileSystemInfoCache fileSystemInfoCache,
			IRemoteServiceClient remoteServiceClient, RemoteElementParser remoteElementParser,
			PublicApiClient publicApiClient, IFileBackupMonitorProvider fileBackupMonitorProvider, ILogger logger, [Dependency("NewEachTimeNoTransaction")] IDbOptionsProvider dbOptionsProvider,
			IConnectionTester connectionTester, ITransferGroupInitializer transferGroupInitializer,
			IFileStateMonitorInitializer fileStateMonitorInitializer, ISynchronizationErrorHandler synchronizationErrorHandler,
			ISynchronizationFlowProcessor synchronizationFlowProcessor, IBackupPreparationService backupPreparationService)
		{
			_loggedUserContext = loggedUserContext;
			_credentialsStore = credentialsStore;
			_synchronizationDatabase = synchronizationDatabase;
			_tasksManager = tasksManager;
			_tasksFactory = tasksFactory;
			_statistics = statistics;
			_synchronizationHandlesManager = synchronizationHandlesManager;
			_profileConfiguration = profileConfiguration;
			_observedRootsCollection = new ObservedRootCollection<ObservedRoot>();
			_accessManager = sourceManager;
			_chronMaster = chronMaster;
			_cryptingDecorator = cryptingDecorator;
			_fileBackupMonitorProvider = fileBackupMonitorProvider;
			_logger = logger;
			_dbOptionsProvider = dbOptionsProvider;
			_connectionTester = connectionTester;
			_transferGroupInitializer = transferGroupInitializer;
			_fileStateMonitorInitializer = fileStateMonitorInitializer;
			_synchronizationErrorHandler = synchronizationErrorHandler;
			_remoteServiceClient = remoteServiceClient;
			_remoteElementParser = remoteElementParser;
			_observerChain = new EmptyFSObserver(_loggedUserContext);
			// The servant receives this manager so the chron master can call back into it.
			_synchronizationServant = new SynchronizationChronServant(this, _logger);
			// Opens the profile file separately from the injected profileConfiguration, only to
			// read the two-way flag.
			var profileConfig = ProfileConfiguration.Open(_loggedUserContext.ProfileConfigurationFilePath, _logger);
			_twoWaySyncStatus = profileConfig.TwoWaySync;
			_userAuthToken = _loggedUserContext.UserAuthToken.Token;
			_synchronizationFlowProcessor = synchronizationFlowProcessor;
			_backupPreparationService = backupPreparationService;

			// The factory is built before the helper because the helper needs it. The helper is
			// set back on the factory once it exists.
			_globalFactory = new SynchronizationObjectFactory(_synchronizationDatabase, _observedRootsCollection, _dbOptionsProvider);
			// Gives the tasks factory a reference to this manager before any observer can create
			// tasks.
			_tasksFactory.Initialize(this);
			_observerHelper = new ObserverHelper(_synchronizationDatabase, _tasksManager, _tasksFactory,
				_synchronizationHandlesManager,
				_observedRootsCollection,
				_statistics,
				_globalFactory,
				_loggedUserContext,
				_cryptingDecorator,
				_remoteServiceClient,
				remoteElementParser,
				publicApiClient,
				_fileBackupMonitorProvider,
				_profileConfiguration, logger);
			_globalFactory.ObserverHelper = _observerHelper;

			// Routes each extra request from the helper to the observed root whose path covers the
			// request's local path.
			_observerHelper.AdditionalRequestAdded += (sender, args) =>
			{
				var root = _observedRootsCollection.GetRootForPath(args.AdditionalRequest.LocalPath);
				root.AddSynchronizationRequest(args.AdditionalRequest);
			};

			_activeSearchFSObserver = new ActiveSearchFSObserver(synchronizationDatabase, _observerHelper, _globalFactory,
				_observedRootsCollection, _accessManager, _credentialsStore, _loggedUserContext, _tasksManager);
			_twoWayUpdateObserver = new TwoWayUpdateObserver(synchronizationDatabase, _observerHelper, _globalFactory,
				_remoteServiceClient, 
				remoteElementParser,
				_observedRootsCollection,
				_accessManager, _loggedUserContext);
			// The factory needs the active search observer, so it is initialised only after that
			// observer exists.
			_globalFactory.Init(_activeSearchFSObserver);

			_usnObserver = new USNObserver(_synchronizationDatabase, _observerHelper, tasksManager, _globalFactory,
				loggedUserContext, fileSystemInfoCache);
			_windowsWatcherObserver = new WindowsWatcherObserver(_synchronizationDatabase, _observerHelper,
				_globalFactory, _loggedUserContext);

			// Runs last because it links observers that must all be constructed by now.
			CreateObserverChain();

		}

		/// <summary>
		/// Builds the chain Empty, then ActiveSearch, then TwoWayUpdate. Each passive observer is
		/// then inserted right after the head. Adding USN then the watcher yields Empty, Watcher,
		/// USN, ActiveSearch, TwoWayUpdate.
		/// </summary>
		void CreateObserverChain()
		{
			_observerChain.Next = _activeSearchFSObserver;
			_activeSearchFSObserver.Next = _twoWayUpdateObserver;
			AddPassiveObserver(_usnObserver);
			AddPassiveObserver(_windowsWatcherObserver);
		}

		/// <summary>
		/// Inserts the observer directly after the head and subscribes to its three events. Those
		/// events move roots between this observer and active search.
		/// </summary>
		void AddPassiveObserver(PassiveFSObserver passiveObserver)
		{
			// Links the new observer to the current first observer before making it first, so no
			// part of the chain is dropped.
			passiveObserver.Next = _observerChain.Next;
			_observerChain.Next = passiveObserver;
			passiveObserver.OneTimeActiveSearchReqest += (sender, args) =>
			{
				// A passive observer asking for a one-off scan gets an active request queued on
				// the root covering that path.
				_observedRootsCollection.GetRootForPath(args.LocalPath).AddSynchronizationRequest(_globalFactory.CreateActiveSynchronizationRequest(args.LocalPath));
			};

			// When passive observing fails, active search takes over the root. The root is added
			// there before it is removed from the failing observer with FinishAction.
			passiveObserver.TaskObservingFailed += (sender, args) =>
			{
				var observer = sender as PassiveFSObserver;
				if (observer == null)
					return;

				_activeSearchFSObserver.AddSynchronizationRoot(args.ObservedRoot, false);
				observer.RemoveSynchronizationRoot(args.ObservedRoot.LocalPath, ActionChainPolicy.FinishAction);
			};

			// The reverse hand-over: the passive observer takes the root and active search drops
			// it. Add again comes before remove.
			passiveObserver.TaskObservingRequest += (sender, args) =>
			{
				var observer = sender as PassiveFSObserver;
				if (observer == null)
					return;

				observer.AddSynchronizationRoot(args.ObservedRoot, false);
				_activeSearchFSObserver.RemoveSynchronizationRoot(args.ObservedRoot.LocalPath, ActionChainPolicy.FinishAction);
			};
		}

		/// <summary>
		/// Creates the root object outside the lock, then adds or replaces it in the collection
		/// under exclusive access. It registers it with the chain and updates it.
		/// </summary>
		public void AddSynchronizationRoot(IBardLocalPath localPathToElement, bool userNewRoot, SynchronizationType synchronizationType)
		{
			var newObservedRoot = _globalFactory.CreateObservedRoot(localPathToElement, synchronizationType);
			_observedRootsCollection.DoExclusiveAction(collection =>
			{
				if (collection.ContainsKey(localPathToElement))
				{
					_logger.Debug("{message} {localPath}", "Replacing synchronization root", localPathToElement);
					// A replaced root is first removed from every observer with ContinueAction, so
					// the chain does not keep the old object.
					_observerChain.RemoveSynchronizationRoot(localPathToElement, ActionChainPolicy.ContinueAction);
					collection[localPathToElement] = newObservedRoot;
				}
				else
				{
					_logger.Debug("{message} {localPath}", "Adding new synchronization root", localPathToElement);
					collection.Add(localPathToElement, newObservedRoot);
				}
			});
			// Registration with the chain happens after the exclusive action has finished, outside
			// the collection's lock.
			_observerChain.AddSynchronizationRoot(newObservedRoot, userNewRoot);
			newObservedRoot.Update();

			// Only roots added by the user get an active request for the whole root path. Roots
			// reloaded from the database at start do not.
			if (userNewRoot)
				newObservedRoot.AddSynchronizationRequest(_globalFactory.CreateActiveSynchronizationRequest(localPathToElement));
		}

		/// <summary>
		/// Drops the root from the collection first, then asks the chain to stop observing it with
		/// ContinueAction.
		/// </summary>
		public void RemoveSynchronizationRoot(IBardLocalPath localPathToElement, bool onlyFromThisObserver = false)
		{
			_observedRootsCollection.DoExclusiveAction(collection =>
			{
				_logger.Debug("{message} {localPath}", "Removing synchronization root", localPathToElement);
				collection.Remove(localPathToElement);
			});
			_observerChain.RemoveSynchronizationRoot(localPathToElement, ActionChainPolicy.ContinueAction);
		}

		/// <summary>
		/// Core pass for one root. The caller must already hold the walker handle and have
		/// refreshed the root. The upload token is disposed when the pass ends, even on exception.
		/// </summary>
		void SynchronizeNow(IBardLocalPath localPath, ITransferGroup transferGroup, SyncNowMode mode, FileStateMonitor monitor, BackupDiffsWithUploadTasks backupDiffsWithUploadTasks = null)
		{
			ValidateParameters(localPath, transferGroup, monitor);

			// Case-sensitive path checks apply only when the setting is present and true. A null
			// setting means case-insensitive.
			var backupCaseSensitivity = _profileConfiguration.EnableBackupCaseSensitivity.HasValue && _profileConfiguration.EnableBackupCaseSensitivity.Value;
			// A single existence cache is shared by the active request processing and the observer
			// enqueuing below.
			var globalPathExistenceCheckCache = new PathExistenceCheckCache(backupCaseSensitivity);
			using (var token = _tasksManager.GetUploadToken())
			{
				transferGroup?.OnReportSSNActConfirmed();
				// All flow steps run under the collection's lock, so roots cannot be added or
				// removed mid-pass. Order matters: active requests are processed and the active
				// flag cleared before observer requests are enqueued. One-way and additional
				// requests follow, then the cache update, then execution.
				lock (_observedRootsCollection.SynchronizationObject)
				{
					var observedRoot = _observedRootsCollection.GetRootForPath(localPath);
					_synchronizationFlowProcessor.ProcessActiveSynchronizationRequests(localPath, observedRoot, transferGroup, token, monitor, _globalFactory, globalPathExistenceCheckCache);
					// Clears the root's active-synchronization flag in the database once the
					// active requests have been processed.
					DisableSynchronizationProtection(observedRoot.RootNode.LocalPath);
					_synchronizationFlowProcessor.EnqueueObserverRequests(localPath, mode, monitor, _observerChain, globalPathExistenceCheckCache);
					_synchronizationFlowProcessor.ProcessOneWaySynchronizationRequests(localPath, observedRoot, transferGroup, token, monitor);
					_synchronizationFlowProcessor.ProcessAdditionalRequests(localPath, observedRoot, transferGroup, token, monitor);
					_synchronizationFlowProcessor.UpdateRootCache(observedRoot);
					_synchronizationFlowProcessor.ExecuteSynchronization(localPath, observedRoot, transferGroup, token, backupDiffsWithUploadTasks, monitor, _observerHelper);
				}
			}
		}

		/// <summary>
		/// Throws ArgumentNullException for a missing path or group, and UserCanceledException if
		/// the monitor is already cancelled.
		/// </summary>
		void ValidateParameters(IBardLocalPath localPath, ITransferGroup transferGroup, FileStateMonitor monitor)
		{
			if (localPath == null) { throw new ArgumentNullException(nameof(localPath)); }
			if (transferGroup == null) { throw new ArgumentNullException(nameof(transferGroup)); }
			if (monitor.IsCanceled) { throw new UserCanceledException(); }
		}

		void DisableSynchronizationProtection(IBardLocalPath localPath)
		{
			_synchronizationDatabase.UpdateActiveSyncFlag(localPath, false);
		}

		// Handles direct user request to sync now.
		public void SynchronizeNow(IBardLocalPath localPath, SyncNowMode mode = SyncNowMode.Normal)
		{
			// Returns without doing anything once the logged user's auth token is cancelled.
			if (_loggedUserContext.UserAuthToken.Token.IsCancellationRequested)
				return;

			var observedRoot = _observedRootsCollection.GetRootForPath(localPath);
			// The handle is null when the root has no root node or the walker lock was not
			// obtained. Both cases end the call silently.
			using (var handle = InitialiseSynchronizationHandle(observedRoot))
			{
				if (handle == null)
					return;

				// A false result from the cache refresh also ends the call without syncing.
				if (!observedRoot.UpdateWithCache())
					return;

				var backupCaseSensitivity = _profileConfiguration.EnableBackupCaseSensitivity.HasValue && _profileConfiguration.EnableBackupCaseSensitivity.Value;
				var pathExistenceCache = new PathExistenceCheckCache(backupCaseSensitivity);
				// Credentials are looked up only when the root node has a credentials id.
				// Otherwise the connection is built with null.
				var credentials = observedRoot.RootNode.CredentialsId.HasValue ? _credentialsStore.TryFindCredentials(observedRoot.RootNode.CredentialsId.Value) : null;

				var connection = _accessManager.CreateConnection(localPath, credentials, pathExistenceCache);
				// A root with no remote id falls back to -1, as in the transfer group call below.
				var monitor = _fileStateMonitorInitializer.InitialiseMonitor(observedRoot.RootNode.RemoteId ?? -1, observedRoot.RootNode.RemoteId.ToString(), null, new List<SynchronizationRootWithUploadTasks> { new SynchronizationRootWithUploadTasks { SynchronizationRoot = observedRoot.RootNode } }, Guid.Empty.ToString());
				// Besides the group, also returns a preparing handle that this method must
				// release.
				var transferGroup = _transferGroupInitializer.InitialiseTransferGroup(monitor, connection, mode, observedRoot.SynchronizationType, out var preparingHandle, observedRoot.RootNode.RemoteId ?? -1);
				try
				{
					SynchronizeNow(localPath, transferGroup, mode, monitor);
				}
				finally
				{
					preparingHandle?.ReleaseHandle();
					transferGroup?.CheckGroupObsoletion();
				}
			}
		}

		/// <summary>
		/// Processes each root of the task in turn with one shared monitor. A failure in one root
		/// is handled and logged through the error handler, and the loop moves on to the next root.
		/// </summary>
		public async Task<bool> SearchBackupChanges(List<BackupDiffs> backupDiffs,
			MultiFileTaskWithSynchronizationRoots multiFileTaskWithSynchronizationRoots,
			Guid backupId,
			bool requireBackupVerification)
		{
			// Credentials are resolved once for the whole task and reused for every root.
			var currentCredentials = GetCredentialsForTask(multiFileTaskWithSynchronizationRoots);

			var monitor = _fileStateMonitorInitializer.InitialiseMonitor(multiFileTaskWithSynchronizationRoots.Id, multiFileTaskWithSynchronizationRoots.ApiId.ToString(), multiFileTaskWithSynchronizationRoots.SchedulesId, multiFileTaskWithSynchronizationRoots.SynchronizationRootWithUploadTasks, backupId.ToString());

			foreach (var synchronizationRootWithUploadTask in multiFileTaskWithSynchronizationRoots.SynchronizationRootWithUploadTasks)
			{
				ITransferGroup transferGroup = null;
				ITransferGroupPreparingHandle preparingHandle = null;
				try
				{
					var initializedTransferGroup = _backupPreparationService.InitializeTransferGroupForRoot(monitor, synchronizationRootWithUploadTask, out preparingHandle);
					transferGroup = initializedTransferGroup;

					monitor.StateChanged(new AnalysisStarted(transferGroup.TransferGroupId));
					await _backupPreparationService.PrepareBackupEnvironment(requireBackupVerification, backupId, synchronizationRootWithUploadTask);
					// The cancellation exception is caught below, so it is reported through the
					// error handler for this root rather than leaving the method.
					if (_backupPreparationService.IsCancellationRequested(monitor))
					{
						throw new UploadCancelledByUserException();
					}

					var rootNode = synchronizationRootWithUploadTask.SynchronizationRoot;
					var backupDiffsWithUploadTasks = _backupPreparationService.CreateBackupDiffsWithUploadTasks(rootNode);

					// Ownership of the preparing handle passes to ProcessSynchronizationRoot,
					// which releases it on every path. Nulling the local keeps the catch block
					// from releasing it a second time.
					var handleForRoot = preparingHandle;
					preparingHandle = null;
					ProcessSynchronizationRoot(rootNode, currentCredentials, transferGroup, monitor, backupDiffsWithUploadTasks, handleForRoot);
					_backupPreparationService.ProcessBackupResults(backupDiffs, synchronizationRootWithUploadTask, backupDiffsWithUploadTasks, transferGroup, monitor);

					preparingHandle = null;
				}
				catch (Exception ex)
				{
					preparingHandle?.ReleaseHandle();
					_synchronizationErrorHandler.HandleSynchronizationException(monitor, transferGroup, synchronizationRootWithUploadTask?.SynchronizationRoot?.LocalPath, ex);
				}
				transferGroup = null;
			}

			// Returns false only when the monitor's outcome is set to Verify and no backup diffs
			// were gathered. For example, outcome Verify with an empty list gives false, while
			// Verify with one diff gives true.
			return !(monitor.IsOutcomeStatusSet &&
				monitor.Outcome == TransferGroupOutcome.Verify &&
				!backupDiffs.Any());
		}

		

		Credentials GetCredentialsForTask(MultiFileTaskWithSynchronizationRoots multiFileTaskWithSynchronizationRoots)
		{
			return multiFileTaskWithSynchronizationRoots.CredentialsId.HasValue ? _credentialsStore.TryFindCredentials(multiFileTaskWithSynchronizationRoots.CredentialsId.Value) : null;
		}

		/// <summary>
		/// Takes ownership of the preparing handle. The early exits release it here, because
		/// PerformSynchronization's finally never runs on those paths.
		/// </summary>
		void ProcessSynchronizationRoot(ISynchronizationRoot rootNode,
			Credentials currentCredentials,
			ITransferGroup transferGroup,
			FileStateMonitor monitor,
			BackupDiffsWithUploadTasks backupDiffsWithUploadTasks,
			ITransferGroupPreparingHandle preparingHandle)
		{
			var observedRoot = _observedRootsCollection.GetRootForPath(rootNode.LocalPath);
			using (var handle = InitialiseSynchronizationHandle(observedRoot))
			{
				if (handle == null)
				{
					preparingHandle?.ReleaseHandle();
					return;
				}

				if (!observedRoot.UpdateWithCache())
				{
					preparingHandle?.ReleaseHandle();
					return;
				}

				PerformSynchronization(rootNode, currentCredentials, transferGroup, monitor, backupDiffsWithUploadTasks, preparingHandle);
			}
		}

		/// <summary>
		/// Connects to the root's source, attaches the connection to the group, and syncs only if
		/// the connection test passes. The preparing handle is released in every case.
		/// </summary>
		void PerformSynchronization(ISynchronizationRoot rootNode,
			Credentials currentCredentials,
			ITransferGroup transferGroup,
			FileStateMonitor monitor,
			BackupDiffsWithUploadTasks backupDiffsWithUploadTasks,
			ITransferGroupPreparingHandle preparingHandle)
		{
			try
			{
				var backupCaseSensitivity = _profileConfiguration.EnableBackupCaseSensitivity.HasValue && _profileConfiguration.EnableBackupCaseSensitivity.Value;
				var globalPathExistenceCheckCache = new PathExistenceCheckCache(backupCaseSensitivity);
				var connection = _accessManager.CreateConnection(rootNode.LocalPath, currentCredentials, globalPathExistenceCheckCache);
				// The connection is set on the group before the test, so the group holds it even
				// if the test fails.
				transferGroup.SourceConnection = connection;
				var result = _connectionTester.TestConnection(rootNode.LocalPath, currentCredentials, connection);
				if (result)
				{
					SynchronizeNow(rootNode.LocalPath, transferGroup, SyncNowMode.Normal, monitor, backupDiffsWithUploadTasks);
				}
				else
				{
					// When the test fails, no sync runs and the group only checks whether it has
					// become obsolete.
					transferGroup?.CheckGroupObsoletion();
				}
			}
			finally
			{
				preparingHandle?.ReleaseHandle();
			}
		}

		public void RegisterUploadTask(IUploadTransferTask uploadTransferTask, long multiFileTaskId)
		{
			// Convert.ToInt32 throws OverflowException for ids outside the Int32 range.
			_observerHelper.RegisterUploadTask(uploadTransferTask, Convert.ToInt32(multiFileTaskId));
		}

		/// <summary>
		/// Acquires the walker element lock keyed by the root node's target remote path. Returns
		/// null, with a warning, when there is no root node or no lock.
		/// </summary>
		IDisposable InitialiseSynchronizationHandle(IObservedRoot synchronizedRoot)
		{
			IDisposable handle = null;
			if (synchronizedRoot.RootNode != null)
				handle = _observerHelper.SynchronizationHandles.AcquireSynchronizationWalkerElementLock(synchronizedRoot.RootNode.TargetRemotePath);
			if (handle == null)
				_logger.Warn("{message} {synchronizedRoot} {synchronizedRoot.LocalPath} {synchronizedRoot.RootNode}", "Did not found synchronization handle", synchronizedRoot, synchronizedRoot?.LocalPath, synchronizedRoot?.RootNode);
			return handle;
		}

		/// <summary>
		/// Syncs every observed root whose type matches. The whole loop runs inside the
		/// collection's exclusive action and the helper's error handling.
		/// </summary>
		public void SynchronizeAllNow(SynchronizationType taskType, SyncNowMode mode = SyncNowMode.Normal)
		{
			_observerHelper.HandleSynchronizationErrors(() => _observedRootsCollection.DoExclusiveAction(observedRoots =>
			{
				// A root is chosen when every bit of its type is also set in taskType. Passing a
				// root's exact type always selects it.
				foreach (var root in from or in observedRoots.Values where (taskType & or.SynchronizationType) == or.SynchronizationType select or)
				{
					SynchronizeNow(root.LocalPath, mode);
				}
			}));
		}

		/// <summary>
		/// Starts the helper and loads roots first. The chron servant is registered only when the
		/// two-way flag read at construction is true.
		/// </summary>
		public void Start(CancellationToken userAuthToken)
		{

			ObserverHelperStart();


			if (_twoWaySyncStatus == true)
			{
				_chronMaster.RegisterServant(_synchronizationServant);
				_chronMaster.Start(_userAuthToken);
			}
		}

		/// <summary>
		/// Enabling starts the helper, reloads roots and starts the chron master with the servant.
		/// Disabling unregisters the servant, stops the chron master and then stops the helper.
		/// </summary>
		public void TwoWaySyncSwitch(bool enable)
		{
			if (enable)
			{
				ObserverHelperStart();
				_chronMaster.RegisterServant(_synchronizationServant);
				_chronMaster.Start(_userAuthToken);
			}
			else
			{
				_chronMaster.UnregisterServant(_synchronizationServant);
				_chronMaster.Stop(true);
				_observerHelper.Stop();
			}
		}


		public void ObserverHelperStart()
		{
			_observerHelper.Start();
			InitializeTasksAndVersion();
		}

		/// <summary>
		/// Re-adds every root stored in the database as a non-user root, choosing two-way or
		/// one-way from its stored flag. A root that fails is logged and skipped, so the rest still
		/// load.
		/// </summary>
		private void InitializeTasksAndVersion()
		{
			var roots = _synchronizationDatabase.GetRootElements(null);
			foreach (var root in roots)
			{
				try
				{
					AddSynchronizationRoot(root.LocalPath, false, root.TwoWaySync ? SynchronizationType.TwoWay : SynchronizationType.OneWay);
				}
				catch (Exception ex)
				{
					_logger.Error(ex);
				}
			}

			// Version 2 needs no change. Any other value is passed to the chain's ChangeVersion,
			// then the configuration is set to 2, so the change runs once per stored value.
			if (_profileConfiguration.SynchronizationVersion == 2)
				return;

			_observerChain.ChangeVersion(_profileConfiguration.SynchronizationVersion);
			_profileConfiguration.SynchronizationVersion = 2;
		}

		/// <summary>
		/// Marks the path as excluded in its root's global changes tree. Returns quietly when no
		/// root covers the path.
		/// </summary>
		public void StartIgnoringFile(IBardLocalPath localPath)
		{

			// Locks the collection, then the root's request lock. StopIgnoringFile takes them in
			// the same order.
			lock (_observedRootsCollection.SynchronizationObject)
			{
				var obsRoot = _observedRootsCollection.GetRootForPath(localPath);
				if (obsRoot == null) return;

				lock (obsRoot.SynchronizationRequestLock)
				{
					obsRoot.GlobalChangesTree.AddRootedPath(localPath, QuickTreeAction.Exclude);
				}
			}
		}

		/// <summary>
		/// Resets an existing node's action to None rather than removing it. Does nothing if the
		/// root or the node is missing.
		/// </summary>
		public void StopIgnoringFile(IBardLocalPath localPath)
		{
			lock (_observedRootsCollection.SynchronizationObject)
			{
				var obsRoot = _observedRootsCollection.GetRootForPath(localPath);
				if (obsRoot == null) return;

				lock (obsRoot.SynchronizationRequestLock)
				{
					var node = obsRoot.GlobalChangesTree.Find(localPath);
					if (node == null) return;
					node.QuickAction = QuickTreeAction.None;
				}
			}
		}
	}
}
