/*
 * Holds a per-user Unity container and exposes that user's services as properties. The constructor
 * only stores the container and log manager. ResolveDependencies resolves the authorization
 * manager and waits for its AuthorizationCompleted event. The handler then registers the logged
 * user context and all other types, starts the background services, reloads encryption keys and
 * finally fills the service properties. Until that event has fired, every property except
 * AuthorizationManager is null. Dispose cancels the logout token given to the restore and backup
 * services, then disposes the container.
 */
using CoreStructure.MultiDatabaseBackup;
using AuthServices;
using ApiControllers;
using AuthServices.UserFacadeInterfaces;
using CoreLayer.UserContextDI.FunctionalityExtensions;
using CoreStructure;
using CoreStructure.Configuration;
using CoreStructure.CrashRecovery;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.HighLevelLogic;
using CoreStructure.HighLevelLogic.RestoreFiles;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.MultiDatabaseBacup;
using CoreStructure.MultiTaskTransferInformation.Interface;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Exceptions.CryptoExceptions;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.RestoreServices;
using CoreStructure.TaskScheduler;
using CoreStructure.TransferTasksManagement;
using Helpers;
using Helpers.Chron;
using Helpers.Logging;
using HighLevel;
using HighLevel.Managers.FilesBackupsServices;
using HighLevel.RecoveryInfo;
using HighLevel.SynchronizationDatabaseWrapper;
using HighLevel.TaskScheduler;
using CrashRecoveryLib;
using DatabaseCommon;
using DbCommonTools;
using MiddleLayer.Crypt;
using NLog;
using RemoteCommands;
using SynchDb;
using SynchDb.Migrations;
using SynchDb.MultiDatabaseBackup.Impl;
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Unity;
using Unity.Extension;
using Unity.Injection;
using Unity.Resolution;
using MSSqlServerBackup;
using RsyncCommunication;
using RsyncCommunication.Actions;
using BackupManagement;
using BackupManagement.SourceAccess;
using BackupManagement.SourceAccess.VSS;
using HighLevel.Managers;
using Synchronization;
using TransferGroupsComponents;
using Communication;
using Communication.BackupTasks;
using Communication.LogSending;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.Communication.WebServices;
using MSSqlServerBackup.Remote.Actions;
using MSSqlServerBackup.Remote.Tasks;
using MSSqlServerBackup.UI;
using MSSqlServerBackup.Workflow.Services.Impl;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using UpdateConsumer;

namespace CoreLayer.UserContextDI
{
	public class WindowsUserFacade : IUserFacade, IDisposable
	{
		private readonly IUnityContainer _container;
		private readonly IbardLogManager _cymevelLogManager;

		/// <summary>
		/// Its token goes to the database backup, database restore and files restore init calls.
		/// Cancelling it in Dispose asks any work that observes the token to stop.
		/// </summary>
		private readonly CancellationTokenSource LogoutCTS = new CancellationTokenSource();

		public IAuthorizationManager AuthorizationManager { get; private set; }
		public IScheduleService ScheduleService { get; private set; }
		public IScheduleHelper ScheduleHelper { get; private set; }
		public IScheduleActionsManager ScheduleActionsManager { get; private set; }
		public IFiltersManager FiltersManager { get; private set; }
		public IDatabaseBackupManager DatabaseBackupManager { get; private set; }
		public IMultiDatabaseBackupRunManager MultiDatabaseBackupRunManager { get; private set; }
		public IMultiDatabaseBackupCRUD MultiDatabaseBackupCRUD { get; private set; }
		public IBackupsManager BackupsManager { get; private set; }
		public IMultiDbTaskService MultiDbTaskService { get; private set; }
		public ITransferGroupsChecker TransferGroupsChecker { get; private set; }
		/// <summary>
		/// Read live through AuthorizationManager, so it throws NullReferenceException if
		/// ResolveDependencies has not run yet.
		/// </summary>
		public virtual ILoggedUserContext LoggedUserContext => AuthorizationManager.LoggedUserContext;
		public ISQLServerInfo ServerInfo { get; private set; }
		public IRestoreServiceRunner RestoreServiceRunner { get; private set; }
		public IFilesRestoreManager FilesRestoreManager { get; private set; }
		public IMultiDbTaskGuidMapper MultiDbTaskGuidMapper { get; private set; }
		public IBackupTasksClient BackupTasksClient { get; private set; }
		public UserLogSender UserLogSender { get; private set; }
		public ISqlServerInformationService SqlServerInformationService { get; private set; }

		public WindowsUserFacade(IUnityContainer unityContainer, IbardLogManager cymevelLogManager)
		{
			_container = unityContainer;
			_cymevelLogManager = cymevelLogManager;
		}

		/// <summary>
		/// Must be called before authorization completes, or the event is missed and no user
		/// services are ever registered. It resolves the concrete AuthorizationManager class, not
		/// an interface mapping.
		/// </summary>
		public void ResolveDependencies()
		{
			AuthorizationManager = _container.Resolve<AuthorizationManager>();
			AuthorizationManager.AuthorizationCompleted += AuthorizationCompleted;
		}

		private void AuthorizationCompleted(object sender, EventArgs e)
		{
			// Unsubscribing first means a later completion cannot register and start every service
			// a second time.
			AuthorizationManager.AuthorizationCompleted -= AuthorizationCompleted;
			// Registered as an instance so that types resolved from the container can take
			// ILoggedUserContext by constructor injection.
			_container.RegisterInstance(AuthorizationManager.LoggedUserContext);
			// The order matters: registration must precede InitServices, which resolves what it
			// registers. ReloadEncryptionKeys needs CryptingProperties and ILogger from that
			// registration. The public properties are resolved last, once the services are
			// running.
			RegisterDependencies();
			InitServices();
			ReloadEncryptionKeys();
			ResolveAfterAuthorizationDependencies();
		}

		private void ResolveAfterAuthorizationDependencies()
		{
			ScheduleService = _container.Resolve<IScheduleService>();
			FiltersManager = _container.Resolve<IFiltersManager>();
			DatabaseBackupManager = _container.Resolve<IDatabaseBackupManager>();
			BackupsManager = _container.Resolve<IBackupsManager>();
			MultiDatabaseBackupRunManager = _container.Resolve<IMultiDatabaseBackupRunManager>();
			MultiDatabaseBackupCRUD = _container.Resolve<IMultiDatabaseBackupCRUD>();
			UserLogSender = _container.Resolve<UserLogSender>();
			MultiDbTaskService = _container.Resolve<IMultiDbTaskService>();
			ScheduleActionsManager = _container.Resolve<IScheduleActionsManager>();
			SqlServerInformationService = _container.Resolve<ISqlServerInformationService>();
			TransferGroupsChecker = _container.Resolve<ITransferGroupsChecker>();
			ServerInfo = _container.Resolve<ISQLServerInfo>();
			ScheduleHelper = _container.Resolve<IScheduleHelper>();
			RestoreServiceRunner = _container.Resolve<IRestoreServiceRunner>();
			FilesRestoreManager = _container.Resolve<IFilesRestoreManager>();
			MultiDbTaskGuidMapper = _container.Resolve<IMultiDbTaskGuidMapper>();
			BackupTasksClient = _container.Resolve<IBackupTasksClient>();
		}

		/// <summary>
		/// Resolves ILogger from the facade's own container, not from the argument, so
		/// ConfigureNlogLogging must have run first.
		/// </summary>
		private void ConfigureUnityLogging(IUnityContainer container)
		{
			container.AddExtension(new UnityLoggingExtension(_container.Resolve<ILogger>()));
		}

		private void ConfigureNlogLogging()
		{
			// Builds a logger for the logged-in user and registers it as the ILogger instance.
			// Registration steps that resolve ILogger, such as RegisterProfileConfiguration,
			// depend on this.
			var logger = _cymevelLogManager.CreateLoggerForUser(LoggedUserContext);
			_container.RegisterInstance<ILogger>(logger);
		}

		/// <summary>
		/// Registration order matters here. A later registration of the same type replaces an
		/// earlier one, and some steps resolve types during registration: ILogger in
		/// RegisterProfileConfiguration, and ProfileConfiguration for LocalDatabaseCreationHandle.
		/// </summary>
		public void RegisterDependencies()
		{
			ConfigureNlogLogging();

			_container.RegisterSynchDatComponents(LoggedUserContext);
			
			_container.RegisterSingleton<IUploadTasksStatistics, TransferTaskManagerStatistics>();
			_container.RegisterSingleton<IDatabaseBackupStarter, DatabaseBackupStarter>();
			_container.RegisterSingleton<IInternetConnectionChronServant, RsyncConnectionChecker>();
			_container.RegisterSingleton<UserLogSender>();
			_container.RegisterSingleton<IRSyncConnector, ThrottledRSyncConnector>();
			_container.RegisterSingleton<IDatabaseBackupConfiguration, MSSqlServerBackup.BackupConfiguration.DatabaseBackupConfiguration>();
			_container.RegisterSingleton<ShadowCopyManager>();
			_container.RegisterSingleton<ICrashRecoveryManager, CrashRecoveryManager>();
			_container.RegisterSingleton<ChronMaster>();
			_container.RegisterType<FileBackupsDirector>();
			_container.RegisterSingleton<DirectLogSending>();
			_container.RegisterType<ITransferGroupsChecker, TransferGroupsChecker>();
			
			_container.RegisterSchedulesComponents();
			
			_container.RegisterType<ISQLServerInfo, MSSqlServerBackup.UI.SQLServerInfo>();
			_container.RegisterDatabaseBackupStuff(LoggedUserContext);
			
			// InjectionConstructor(true) makes Unity choose the constructor taking a single bool
			// and pass true.
			_container.RegisterType<AbstractPackageCompressionFeature, PackageCompressionFeature>(new InjectionConstructor(true));
			
			// Must stay before the LocalDatabaseCreationHandle registration, which resolves
			// ProfileConfiguration immediately.
			RegisterProfileConfiguration();
			
			_container.RegisterSingleton<CryptingProperties>();
			// Every factory built gets the shared CryptingProperties singleton and the literal
			// true as its second argument.
			_container.RegisterType<IStreamDecoratorProviderFactory, StreamDecoratorProviderFactory>(new InjectionConstructor(new ResolvedParameter<CryptingProperties>(), true));
			
			_container.RegisterType<IActionsAbstractFactory, RemoteActionsFactory>();
			
			_container.RegisterType<IRemoteSchedulesStore, RsyncSchedulesPersistance>();
			_container.RegisterType<IDBBackupRemoteActionsFactory, DBBackupRemoteActionsFactory>();
			_container.RegisterType<IDatabaseBackupTransferTasksFactory, DatabaseBackupTransferTasksFactory>();

			// The user's synchronization database path is read once, here, and baked into every
			// provider the container builds.
			_container.RegisterType<ISQLiteConnectionProvider, SQLiteConnectionProvider>(new InjectionConstructor(LoggedUserContext.SynchronizationDatabaseFilePath));
			// The constructor receives two byte arrays fixed at registration, then an
			// IEntityActionsPerformer and a ServiceLevelLockManager resolved from the container.
			_container.RegisterType<ICredentialsStore, CredentialsStore>(new InjectionConstructor(
				new byte[8],
				Encoding.ASCII.GetBytes("012345678901234567890123"),
				new ResolvedParameter<IEntityActionsPerformer>(),
				new ResolvedParameter<ServiceLevelLockManager>()));
			
			_container.RegisterType<IFileSystemInfoCache, FileSystemInfoCache>();
			
			_container.RegisterType<IRemoteDataProvider, RemoteDataProvider>();
			_container.RegisterType<IUserQueriesFacade, UserQueriesFacade>();
			
			_container.RegisterCommunicationComponents();
			
			_container.RegisterType<ISourceAccessManager, SourceAccessManager>();
			_container.RegisterType<IUserQueriesFacade, UserQueriesFacade>();
			_container.RegisterType<ISynchronizationDatabaseHandlesManager, SynchronizationDatabaseHandlesManager>();
			// The SlimLockableDatabase is created once, here, so every resolved handle shares that
			// same object. The crash recovery path and database version are also read now rather
			// than at resolve time.
			_container.RegisterType<LocalDatabaseCreationHandle>(new InjectionConstructor(
				new SlimLockableDatabase(),
				LoggedUserContext.CrashRecoveryFilePath,
				_container.Resolve<ProfileConfiguration>().CrashRecoveryDatabaseVersion));
			
			_container.RegisterTransferComponents();
			
			_container.RegisterType<ISimplifiedUserQueriesFacade, UserQueriesFacade>();
			_container.RegisterType<ITransferTasksFactory, TransferTasksFactory>();
			//singleton
			_container.RegisterSingleton<ISynchronizationManager, SynchronizationManager>();
			_container.RegisterSingleton<ITaskManagementFacade, TaskManagementFacade>();

			_container.RegisterType<ISmoWrapper, SimpleSmoWrapper>();
			
			_container.RegisterHighLevelServices();

			//singleton
			_container.RegisterSingleton<ISynchronizationDatabase, SQLiteSynchronizationDatabase>();

			_container.RegisterSingleton<EventsClient>();

			_container.RegisterSettingsComponents();
			_container.RegisterFilesRestoreComponents(LoggedUserContext);
			
			_container.RegisterRestoreMsSqlDependencies(LoggedUserContext);
		}

		/// <summary>
		/// Steps run in order: database migration, credential loading, then starting
		/// synchronization, statistics and transfer sessions. A default backup task is added if
		/// needed, the events client connects, and the backup and restore services are initialized
		/// with the logout token.
		/// </summary>
		protected virtual void InitServices()
		{
			// The migration runs before anything that uses the synchronization database is
			// started. Its return value is wrapped by Task.FromResult and discarded.
			Task.FromResult(_container.Resolve<SyncDbMigrationManager>()
				.EnsureDatabaseExistInNewestVersion(_container.Resolve<IScheduleMigrator>()));
			
			// Credentials are loaded before transfer sessions start, so the sessions begin with
			// the stored credentials in place.
			_container.Resolve<ICredentialsStore>().LoadAllCredentials();
			
			// The instance is not kept here; the call only makes the container construct an
			// UpdateConsumer.
			_container.Resolve<UpdateConsumer.UpdateConsumer>();
			_container.Resolve<ISynchronizationManager>().Start();
			_container.Resolve<IUploadTasksStatistics>().Start();
			_container.Resolve<ITransferTasksManager>().StartTransferSessions();
			_container.Resolve<ITaskManagementFacade>().AddDefaultBackupTaskIfNecessary();
			
			// Connect is invoked and whatever it returns is wrapped and discarded, so the method
			// goes on without waiting for it.
			Task.FromResult(_container.Resolve<EventsClient>().Connect());

			_container.InitDatabaseBackupServices(LogoutCTS.Token);
			_container.InitDatabaseRestoreServices(LogoutCTS.Token);
			_container.InitFilesRestoreServices(LogoutCTS.Token);
		}

		private void RegisterProfileConfiguration()
		{
			// Opens the user's profile file with the per-user ILogger, which must already be
			// registered.
			var profile = ProfileConfiguration.Open(LoggedUserContext.ProfileConfigurationFilePath, _container.Resolve<ILogger>());

			// The getter is evaluated before the profile is registered, and its value is
			// discarded.
			_ = profile.UserProfileHashMigrated;
			
			// As a registered instance, every resolve of ProfileConfiguration returns this same
			// object.
			_container.RegisterInstance(profile);
		}

		/// <summary>
		/// A CryptoException is logged and swallowed, so login finishes without loaded keys. Any
		/// other exception propagates out of the AuthorizationCompleted handler.
		/// </summary>
		private void ReloadEncryptionKeys()
		{
			try
			{
				_container.Resolve<CryptingProperties>().Reload();
			}
			catch (CryptoException exception)
			{
				_container.Resolve<ILogger>().Error(exception);
			}
		}

		/// <summary>
		/// Builds a recovery configuration from the synchronization, transfer and scheduling
		/// components. It then registers, on the crash recovery manager, a factory that produces
		/// recovery info for the logged user.
		/// </summary>
		private void PrepareCrashRecoveryManager(ICrashRecoveryManager crashRecoveryManager,
			ISynchronizationDatabase synchronizationDatabase, 
			IUserQueriesFacade userQueriesFacade,
			ISynchronizationDatabaseHandlesManager synchronizationHandlesManager,
			IRSyncConnector rsyncConnector,
			IActionsAbstractFactory actionsFactory,
			ISourceAccessManager accessManager,
			ISynchronizationManager backgroundSynchronizationManager,
			IScheduleService scheduleService,
			ILoggedUserContext loggedUserContext)
		{
			var bardRecoveryConfiguration = new CymeVelRecoveryConfiguration(synchronizationHandlesManager, synchronizationDatabase, rsyncConnector, actionsFactory, userQueriesFacade, accessManager, backgroundSynchronizationManager, scheduleService);
			crashRecoveryManager.RegisterFactory(new BackupToCymeVelRecoveryInfoFactory(bardRecoveryConfiguration, loggedUserContext));
		}

		#region Cleanup

		/// <summary>
		/// Guards Dispose so that the token is cancelled and the container disposed at most once.
		/// </summary>
		bool disposedValue;

		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				// The token is cancelled before the container is disposed, so services observing
				// it see cancellation before their objects are torn down.
				LogoutCTS.Cancel();
				_container.Dispose();

				disposedValue = true;
			}
		}

		~WindowsUserFacade()
		{
			// Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
			Dispose(disposing: false);
		}

		// Implement IDisposable
		public void Dispose()
		{
			// Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
			Dispose(disposing: true);
			// After an explicit Dispose the finalizer is unnecessary, so the runtime is told to
			// skip it.
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
