/*
 * MacUserFacade gives one user session its services through a Unity container that it owns.
 * ResolveDependencies resolves only the authorization manager and subscribes to its
 * AuthorizationCompleted event. When that event fires, the handler registers the logged-in user
 * context and every other component, then starts background services, reloads encryption keys and
 * resolves the public service properties. Until that happens, every property except
 * AuthorizationManager stays null. Dispose cancels a token that the started services received and
 * then disposes the container. UnityLoggingExtension is a container extension that logs each
 * object the container builds, before and after creation.
 */
using CoreStructure.MultiDatabaseBackup;
using AuthServices;
using AuthServices.UserFacadeInterfaces;
using Communication.BackupTasks;
using Communication.LogSending;
using CoreStructure;
using CoreStructure.Communication.WebServices;
using CoreStructure.CrashRecovery;
using CoreStructure.Configuration;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.Crypt;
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
using BackupManagement;
using BackupManagement.SourceAccess;
using BackupManagement.SourceAccess.VSS;
using DatabaseCommon;
using DbCommonTools;
using HighLevel;
using HighLevel.Managers;
using HighLevel.Managers.FilesBackupsServices;
using HighLevel.RecoveryInfo;
using HighLevel.TaskScheduler;
using HighLevel.SynchronizationDatabaseWrapper;
using MiddleLayer.Crypt;
using NLog;
using RemoteCommands;
using RsyncCommunication;
using RsyncCommunication.Actions;
using SynchDb;
using SynchDb.Migrations;
using SynchDb.MultiDatabaseBackup.Impl;
using System;
using System.Threading;
using System.Text;
using System.Threading.Tasks;
using TransferGroupsComponents;
using Unity;
using Unity.Builder;
using Unity.Extension;
using Unity.Injection;
using Unity.Resolution;
using Unity.Strategies;
using CrashRecoveryLib;
using Synchronization;
using ApiControllers;
using UpdateConsumer;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement.ActionsDataHolders;
using MSSqlServerBackup;
using CoreLayer.UserContextDI.FunctionalityExtensions;
using CoreStructure.MSSqlServerBackup.InsturmentedTests;

namespace CoreLayer.UserContextDI
{
    /// <summary>
    /// Two-phase setup: the caller creates the facade and calls ResolveDependencies, and the rest
    /// of the wiring runs later inside AuthorizationCompleted.
    /// </summary>
    public class MacUserFacade : IUserFacade
    {
        private readonly IUnityContainer _container;
        private readonly IbardLogManager _ibardLogManager;
        /// <summary>
        /// The services started in InitServices receive this source's token, so cancelling it in
        /// Dispose signals all of them at logout.
        /// </summary>
        private readonly CancellationTokenSource LogoutCTS = new CancellationTokenSource();

        public IAuthorizationManager AuthorizationManager { get; private set; }
        /// <summary>
        /// This property and the ones below keep their default null until
        /// ResolveAfterAuthorizationDependencies runs after a successful authorization.
        /// </summary>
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
        /// Reads through AuthorizationManager on every access, so it throws a
        /// NullReferenceException if used before ResolveDependencies has set AuthorizationManager.
        /// </summary>
        public virtual ILoggedUserContext LoggedUserContext => AuthorizationManager.LoggedUserContext;
        public ISQLServerInfo ServerInfo { get; private set; }
        public IRestoreServiceRunner RestoreServiceRunner { get; private set; }
        public IFilesRestoreManager FilesRestoreManager { get; private set; }
        public IMultiDbTaskGuidMapper MultiDbTaskGuidMapper { get; private set; }
        public IBackupTasksClient BackupTasksClient { get; private set; }
        public UserLogSender UserLogSender { get; private set; }
        public ISqlServerInformationService SqlServerInformationService { get; private set; }

        public MacUserFacade(IUnityContainer unityContainer, IbardLogManager ibardLogManager)
        {
            _container = unityContainer;
            _ibardLogManager = ibardLogManager;
        }

        public void ResolveDependencies()
        {
            // Resolves the concrete AuthorizationManager class rather than an interface, so the
            // container builds it from its constructor without needing a registration.
            AuthorizationManager = _container.Resolve<AuthorizationManager>();
            AuthorizationManager.AuthorizationCompleted += AuthorizationCompleted; // attaching event assuming that completed invocation will happen only once!
        }

        private void AuthorizationCompleted(object sender, EventArgs e)
        {
            // Unsubscribing first means a later raise of the event does nothing here, so the
            // registrations below are not repeated.
            AuthorizationManager.AuthorizationCompleted -= AuthorizationCompleted;
            // The context is registered before RegisterDependencies so that any component built
            // later can take ILoggedUserContext as a constructor argument.
            _container.RegisterInstance(AuthorizationManager.LoggedUserContext);
            // The order matters: registrations must exist before InitServices resolves and starts
            // services, and CryptingProperties must be registered before ReloadEncryptionKeys
            // resolves it.
            RegisterDependencies();
            InitServices();
            ReloadEncryptionKeys();
            // Runs last, so the public properties are set only after every service is registered
            // and started.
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

        private void ConfigureUnityLogging(IUnityContainer container)
        {
            container.AddExtension(new UnityLoggingExtension(_container.Resolve<ILogger>()));
        }

        /// <summary>
        /// Creates a logger tied to the current user and registers it, so later resolves of that
        /// logger type return this one instance.
        /// </summary>
        private void ConfigureNlogLogging()
        {
            var logger = _ibardLogManager.CreateLoggerForUser(LoggedUserContext);
            _container.RegisterInstance(logger);
        }

        public void RegisterDependencies()
        {
            // Must come first, because RegisterProfileConfiguration below resolves ILogger from
            // the container.
            ConfigureNlogLogging();
            SynchDatDependencies.RegisterSynchDatComponents(_container, LoggedUserContext);

            // RegisterSingleton returns one shared instance per container, while RegisterType
            // builds a new instance on each resolve.
            _container.RegisterSingleton<IUploadTasksStatistics, TransferTaskManagerStatistics>();
            _container.RegisterSingleton<MSSqlServerBackup.Workflow.Services.Interfaces.IDatabaseBackupStarter, MSSqlServerBackup.Workflow.Services.Impl.DatabaseBackupStarter>();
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
            SchedulesDependencies.RegisterSchedulesComponents(_container);
            _container.RegisterType<ISQLServerInfo, MSSqlServerBackup.UI.SQLServerInfo>();
            DatabaseBackupDependencyInjectionExtensions.RegisterDatabaseBackupStuff(_container, LoggedUserContext);

            // InjectionConstructor(true) makes Unity pick the constructor that takes a single bool
            // and pass it true.
            _container.RegisterType<AbstractPackageCompressionFeature, PackageCompressionFeature>(new InjectionConstructor(true));

            // Must run before the LocalDatabaseCreationHandle registration, which resolves
            // ProfileConfiguration immediately while registering.
            RegisterProfileConfiguration();

            _container.RegisterSingleton<CryptingProperties>();
            // The factory gets the shared CryptingProperties singleton plus a literal true as its
            // second argument.
            _container.RegisterType<IStreamDecoratorProviderFactory, StreamDecoratorProviderFactory>(new InjectionConstructor(
                            new ResolvedParameter<CryptingProperties>(),
                            true));
            _container.RegisterType<IActionsAbstractFactory, RemoteActionsFactory>();
            _container.RegisterType<IRemoteSchedulesStore, RsyncSchedulesPersistance>();
            _container.RegisterType<MSSqlServerBackup.Remote.Actions.IDBBackupRemoteActionsFactory, MSSqlServerBackup.Remote.Actions.DBBackupRemoteActionsFactory>();
            _container.RegisterType<MSSqlServerBackup.Remote.Tasks.IDatabaseBackupTransferTasksFactory, MSSqlServerBackup.Remote.Tasks.DatabaseBackupTransferTasksFactory>();

            // Every resolved connection provider is bound to this user's synchronization database
            // file path.
            _container.RegisterType<ISQLiteConnectionProvider, SQLiteConnectionProvider>(new InjectionConstructor(LoggedUserContext.SynchronizationDatabaseFilePath));
            // The store is built with two fixed byte-array arguments, while its action performer
            // and lock manager are resolved from the container at build time.
            _container.RegisterType<ICredentialsStore, CredentialsStore>(new InjectionConstructor(new byte[8], Encoding.ASCII.GetBytes("012345678901234567890123"), new ResolvedParameter<IEntityActionsPerformer>(), new ResolvedParameter<ServiceLevelLockManager>()));
            _container.RegisterType<IFileSystemInfoCache, FileSystemInfoCache>();

            _container.RegisterType<IRemoteDataProvider, RemoteDataProvider>();
            _container.RegisterType<IUserQueriesFacade, UserQueriesFacade>();

            CommunicationDependencies.RegisterCommunicationComponents(_container);
            _container.RegisterType<ISourceAccessManager, SourceAccessManager>();
            _container.RegisterType<IUserQueriesFacade, UserQueriesFacade>();
            _container.RegisterType<ISynchronizationDatabaseHandlesManager, SynchronizationDatabaseHandlesManager>();

            // The argument values are evaluated once, here. Every resolved handle therefore gets
            // the same SlimLockableDatabase instance and the crash recovery database version read
            // from the profile at registration time.
            _container.RegisterType<LocalDatabaseCreationHandle>(new InjectionConstructor(new SlimLockableDatabase(), LoggedUserContext.CrashRecoveryFilePath, _container.Resolve<ProfileConfiguration>().CrashRecoveryDatabaseVersion));

            TransferDependencies.RegisterTransferComponents(_container);
            // Registered with RegisterType, so resolving this interface gives a new
            // UserQueriesFacade each time rather than one shared with IUserQueriesFacade.
            _container.RegisterType<ISimplifiedUserQueriesFacade, UserQueriesFacade>();
            _container.RegisterType<ITransferTasksFactory, TransferTasksFactory>();
            // The synchronization manager and task facade are singletons, so the instances started
            // in InitServices are the ones other components get.
            _container.RegisterSingleton<ISynchronizationManager, Synchronization.SynchronizationManager>();
            _container.RegisterSingleton<ITaskManagementFacade, TaskManagementFacade>();
            _container.RegisterType<ISmoWrapper, SimpleSmoWrapper>();
            HighLevelServicesDependencies.RegisterHighLevelServices(_container);

            // A single synchronization database instance is shared by everything in this
            // container.
            _container.RegisterSingleton<ISynchronizationDatabase, SQLiteSynchronizationDatabase>();

            _container.RegisterSingleton<EventsClient>();

            SettingsDependencies.RegisterSettingsComponents(_container);

            // Both restore registrations receive the user context because their components depend
            // on per-user paths or settings.
            RestoreFilesDepedencies.RegisterFilesRestoreComponents(_container, LoggedUserContext);
            RestoreMsSqlDependencies.RegisterRestoreMsSqlDependencies(_container, LoggedUserContext);
        }

        /// <summary>
        /// Virtual, so a subclass can replace the startup sequence. It runs after
        /// RegisterDependencies because it only resolves types registered there.
        /// </summary>
        protected virtual void InitServices()
        {
            // The migration call runs synchronously at this point, before credentials are loaded.
            // Task.FromResult only wraps its return value, and that wrapper is discarded.
            Task.FromResult(_container.Resolve<SyncDbMigrationManager>().EnsureDatabaseExistInNewestVersion(_container.Resolve<IScheduleMigrator>()));
            _container.Resolve<ICredentialsStore>().LoadAllCredentials();

            // Resolved only so that the consumer gets constructed; the instance is not kept by the
            // facade.
            _container.Resolve<UpdateConsumer.UpdateConsumer>();

            // These three starts run in this order on the calling thread; the synchronization
            // manager is a singleton, so later resolves return this started instance.
            _container.Resolve<ISynchronizationManager>().Start();
            _container.Resolve<IUploadTasksStatistics>().Start();
            _container.Resolve<ITransferTasksManager>().StartTransferSessions();

            // Runs after transfer sessions have started, so the default backup task, if one is
            // added, is added with those services already running.
            _container.Resolve<ITaskManagementFacade>().AddDefaultBackupTaskIfNecessary();

            // The Connect call is made here and its result is wrapped but not awaited.
            Task.FromResult(_container.Resolve<EventsClient>().Connect());

            // These extension methods receive the logout token, so Dispose can stop the database
            // backup, database restore and file restore services through cancellation.
            _container.InitDatabaseBackupServices(LogoutCTS.Token);
            _container.InitDatabaseRestoreServices(LogoutCTS.Token);
            _container.InitFilesRestoreServices(LogoutCTS.Token);
        }

        private void RegisterProfileConfiguration()
        {
            // Loads the profile configuration from the user's configured file path and registers
            // that one instance for later resolves.
            var profileConfiguration = ProfileConfiguration.Open(LoggedUserContext.ProfileConfigurationFilePath, _container.Resolve<ILogger>());
            _container.RegisterInstance(profileConfiguration);
        }

        private void ReloadEncryptionKeys()
        {
            // A CryptoException during reload is logged and swallowed, so authorization handling
            // continues and the remaining services are still resolved.
            try
            {
                _container.Resolve<CryptingProperties>().Reload();
            }
            catch (CryptoException ex)
            {
                _container.Resolve<ILogger>().Error(ex);
            }
        }

        private void PrepareCrashRecoveryManager(ICrashRecoveryManager crashRecoveryManager, ISynchronizationDatabase synchronizationDatabase,
            IUserQueriesFacade userQueriesFacade, ISynchronizationDatabaseHandlesManager synchronizationHandlesManager, IRSyncConnector rsyncConnector,
            IActionsAbstractFactory actionsFactory, ISourceAccessManager accessManager, ISynchronizationManager backgroundSynchronizationManager,
            IScheduleService scheduleService, ILoggedUserContext loggedUserContext)
        {
            var iBardrecoveryConfiguration = new IBardRecoveryConfiguration(synchronizationHandlesManager, synchronizationDatabase,
                rsyncConnector, actionsFactory, userQueriesFacade, accessManager, backgroundSynchronizationManager, scheduleService);

            var backupToIBardRecoveryInfoFactory = new BackupToIBardRecoveryInfoFactory(iBardrecoveryConfiguration, loggedUserContext);

            crashRecoveryManager.RegisterFactory(backupToIBardRecoveryInfoFactory);
        }

        #region IDisposable Support
        /// <summary>
        /// Makes Dispose idempotent: after the first call, later calls skip both the cancellation
        /// and the container disposal.
        /// </summary>
        private bool disposedValue = false; // To detect redundant calls

        // This code added to correctly implement the disposable pattern.
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Cancellation runs before the container is disposed, so services still alive can
                // react to the token before their container-owned dependencies are disposed.
                LogoutCTS.Cancel();
                _container.Dispose();

                disposedValue = true;
            }
        }

        /// <summary>
        /// The finalizer calls the same cleanup path with disposing set to false.
        /// </summary>
        ~MacUserFacade()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            // Stops the finalizer from running again after explicit disposal, since cleanup is
            // already done.
            GC.SuppressFinalize(this);
        }
        #endregion
    }

    /// <summary>
    /// Container extension that, once added, logs every build the container performs, both before
    /// and after it.
    /// </summary>
    internal class UnityLoggingExtension : UnityContainerExtension
    {
        private readonly ILogger _logger;

        public UnityLoggingExtension(ILogger logger)
        {
            _logger = logger;
        }

        protected override void Initialize()
        {
            // Placing the strategy at PreCreation makes PreBuildUp run before the object is
            // constructed and PostBuildUp after it is built.
            Context.Strategies.Add(new LoggingStrategy(_logger), UnityBuildStage.PreCreation);
        }

        private class LoggingStrategy : BuilderStrategy
        {
            private readonly ILogger _logger;
            public LoggingStrategy(ILogger logger)
            {
                _logger = logger;
            }
            /// <summary>
            /// Logs the built type and the requested registration type; these differ when an
            /// interface is mapped to an implementation, for example ISQLServerInfo resolving to
            /// SQLServerInfo.
            /// </summary>
            public override void PreBuildUp(ref BuilderContext context)
            {
                // Uses a structured message template, so the three values fill the named
                // placeholders in order.
                _logger.Info("{message} {resolved} {resolvedFor}", "Unity PreBuildUp", context.Type, context.RegistrationType);
                base.PreBuildUp(ref context);
            }

            public override void PostBuildUp(ref BuilderContext context)
            {
                _logger.Info("{message} {resolved} {resolvedFor}", "Unity PostBuildUp", context.Type, context.RegistrationType);
                // Calling the base keeps the default strategy behaviour after the log entry is
                // written.
                base.PostBuildUp(ref context);
            }
        }
    }
}
