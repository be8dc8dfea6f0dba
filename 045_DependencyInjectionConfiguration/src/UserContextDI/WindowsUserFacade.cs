/*
 * Holds one user's Unity container and builds that user's services in it in two phases. The
 * constructor adds named HttpClient registrations; PrepareObjectsNeededForAuthentication registers
 * and resolves the session maintainer and API clients needed to log in. After login,
 * RegisterDependenciesAfterAuthorization stores the user context, switches to a per-user logger,
 * registers every feature component, runs UserContextInitializer, reloads encryption keys and
 * copies resolved services into public properties for callers. Dispose cancels the logout token
 * source shared with those services and disposes the container.
 */
using AuthServices.BackupService;
using AuthServices.UserFacadeInterfaces;
using BackupManagement.SourceAccess.VSS;
using Communication;
using Communication.Communication;
using Communication.FilesMicroService;
using Communication.PublicApi;
using Communication.SpringApi;
using Communication.SSO;
using CoreStructure;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.FileDownloader;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevelLogic;
using CoreStructure.HighLevelLogic.RestoreFiles;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiTaskTransferInformation.Interface;
using CoreStructure.PostgreSQLBackup;
using CoreStructure.ProtocolndependentControllers;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Exceptions.CryptoExceptions;
using CoreStructure.RestoreServices;
using CoreStructure.SystemManagers;
using DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions;
using FileUpload;
using Helpers;
using Helpers.Logging;
using Microsoft.Extensions.DependencyInjection;
using MSSqlServerBackup;
using MSSqlServerBackup.Remote.Actions;
using NLog;
using NLog.Layouts;
using RemoteCommands;
using RsyncCommunication.Actions;
using SynchDb;
using SynchDb.DomainReposities.DatabaseBackup;
using SynchDb.Migrations;
using System;
using System.Net.Http;
using System.Threading;
using System.Timers;
using UpdateConsumer;
using Unity;
using Unity.Microsoft.DependencyInjection;
using VersionMigration;
using VersionMigration.DIContainer;
using VersionMigration.Interfaces;
using WebSocketCommunication.BackgroundServices;
using WebSocketCommunication.Dispatchers;

namespace DependencyInjectionConfiguration.UserContextDI;

public class WindowsUserFacade : IUserFacade, IDisposable
{
    private readonly IUnityContainer _container;
    private readonly IbardLogManager _cymevelLogManager;
    private bool _disposedValue;
    /// <summary>
    /// Null until ConfigureNlogLogging runs after login; code that needs a logger earlier goes
    /// through Logger.
    /// </summary>
    private ILogger? _logger;
    /// <summary>
    /// Created with the facade; its token is registered in the container, the source itself goes to
    /// UserContextInitializer, and Dispose cancels it.
    /// </summary>
    private CancellationTokenSource LogoutCTS { get; } = new CancellationTokenSource();

    /// <summary>
    /// This and the service properties below stay at their defaults until
    /// ResolveAfterAuthorizationDependencies runs, whether or not their type is marked nullable.
    /// </summary>
    public IScheduleService? ScheduleService { get; private set; }
    public IScheduleActionsManager? ScheduleActionsManager { get; private set; }
    public ISingleDbBackupService DatabaseBackupManager { get; private set; }
    public IMultiDatabaseBackupRunManager MultiDatabaseBackupRunManager { get; private set; }
    public IBackupsManager? BackupsManager { get; private set; }
    public IMultiDbTaskService MultiDbTaskService { get; private set; }
    public ITransferGroupsChecker TransferGroupsChecker { get; private set; }
    public virtual ILoggedUserContext? LoggedUserContext { get; private set; }
    public ISQLServerInfo ServerInfo { get; private set; }
    public IRestoreDbServiceRunner RestoreDbServiceRunner { get; private set; }
    public IFilesRestoreManager? FilesRestoreManager { get; private set; }
    public IFilesDownloadManager? FilesDownloadManager { get; private set; }
    public IMultiDbTaskGuidMapper MultiDbTaskGuidMapper { get; private set; }
    public IDirectoriesService DirectoriesService { get; private set; }
    /// <summary>
    /// DbRestoreManager, FileDownloader, SynchronizationManagerInt and FilesRestoreHelper have
    /// public setters, so their value may differ from the one resolved from the container.
    /// </summary>
    public IDbRestoreManager? DbRestoreManager { get; set; }
    public IFilesRestoreMapper FilesRestoreMapper { get; private set; }
    public IFileBackupIdMapper FileIdMapper { get; private set; }
    public IBackupIdConverter BackupIdConverter { get; private set; }
    public ISynchronizationDatabase SynchronizationDatabase { get; private set; }
    public ICredentialsStore CredentialsStore { get; private set; }
    public IFileDownloader FileDownloader { get; set; }
    public ISynchronizationManager SynchronizationManagerInt { get; set; }
    public IFilesRestoreHelper FilesRestoreHelper { get; set; }
    public IServerInformationService ServerInformationService { get; private set; }
    public IMultiDbRunnerProvider MultiDbRunnerProvider { get; private set; }
    public IRunTasksController RunTasksController { get; private set; }
    public IDatabaseOnlineSwitcher DatabaseOnlineSwitcher { get; private set; }
    public IFiltersManager FiltersManager { get; private set; }
    public IUnityContainer Container => _container;
    public IUserSessionMaintainer SessionMaintaineer { get; private set; }
    public IFileUploader FileUploader { get; private set; }
    public SpringApiClient SpringApiClient { get; private set; }
    public PublicApiClient PublicApiClient { get; private set; }
    public RemoteServiceClient RemoteServiceClient { get; private set; }
    public IMultiDbTaskReadonlyRepository BackupsReadonlyRepo { get; private set; }
    public IDatabaseBackupTasksServiceApiErp BackupService { get; private set; }
    public IPostgresDumpToolsRepairer PostgresDumpToolsRepairer { get; private set; }
    public IPostgresDumpToolsVersionResolver PostgresDumpToolsVersionResolver { get; private set; }
    public OneContextNoTransactionDbOptionsProvider DefaultDbOptionsProvider { get; private set; }
    public EventsClient EventsClient { get; private set; }

    /// <summary>
    /// Returns the per-user logger once it exists; otherwise each access writes a warning to the
    /// application-wide logger and returns that logger.
    /// </summary>
    private ILogger Logger
    {
        get
        {
            if (_logger != null)
                return _logger;

            IbardLogManager.ApplicationWideLogger.Warn("{message}", "Using application logger inside user facade");
            return IbardLogManager.ApplicationWideLogger;
        }
    }

    public WindowsUserFacade(IUnityContainer unityContainer, IbardLogManager cymevelLogManager)
    {
        _container = unityContainer;
        _cymevelLogManager = cymevelLogManager;
        // Runs in the constructor so the HTTP client factory is already in the container when the
        // API clients are resolved before login.
        RegisterHttpClient();
    }

    public void PrepareObjectsNeededForAuthentication()
    {
        // _logger is only set after login, so before that this message is dropped.
        _logger?.Info("{message}", "Preparing objects needed for authentication");

        // Singletons, so the session maintainer and the connector resolved here are the same
        // instances that later components receive.
        _container.RegisterSingleton<ILoggedServersAddressing, LoggedServersAddressing>();
        _container.RegisterSingleton<IBARDConnector>();
        _container.RegisterSingleton<IUserSessionMaintainer, SessionMaintainer>();

        SessionMaintaineer = _container.Resolve<IUserSessionMaintainer>();
        _container.RegisterType<SpringApiClient>();
        SpringApiClient = _container.Resolve<SpringApiClient>();
        _container.RegisterType<PublicApiClient>();
        PublicApiClient = _container.Resolve<PublicApiClient>();
        // No registration is added for RemoteServiceClient; Unity builds concrete classes without
        // one.
        RemoteServiceClient = _container.Resolve<RemoteServiceClient>();
    }


    public void RegisterDependenciesAfterAuthorization(ILoggedUserContext userContext)
    {
        // Registered first so every later registration and Resolve that needs ILoggedUserContext
        // gets this instance.
        _container.RegisterInstance<ILoggedUserContext>(userContext);
        LoggedUserContext = userContext;

        // Must come before RegisterDependencies: Logger is passed into registrations there and
        // should already be the per-user logger.
        ConfigureNlogLogging();
        _logger?.Info("{message}", "Registering services after authorization");
        RegisterDependencies();
        // Services start before ReloadEncryptionKeys and before the properties are filled.
        // Singletons such as EventsClient exposed afterwards are therefore the same instances
        // UserContextInitializer started.
        InitServices();
        ReloadEncryptionKeys();
        ResolveAfterAuthorizationDependencies();
    }

    public void DisconnectEvents()
    {
        // EventsClient stays null until login completes, so this does nothing before that.
        EventsClient?.Close();
    }

    private void ResolveAfterAuthorizationDependencies()
    {
        ScheduleService = _container.Resolve<IScheduleService>();
        DatabaseBackupManager = _container.Resolve<ISingleDbBackupService>();
        BackupsManager = _container.Resolve<IBackupsManager>();
        MultiDatabaseBackupRunManager = _container.Resolve<IMultiDatabaseBackupRunManager>();
        MultiDbTaskService = _container.Resolve<IMultiDbTaskService>();
        ScheduleActionsManager = _container.Resolve<IScheduleActionsManager>();
        ServerInformationService = _container.Resolve<IServerInformationService>();
        TransferGroupsChecker = _container.Resolve<ITransferGroupsChecker>();
        ServerInfo = _container.Resolve<ISQLServerInfo>();
        RestoreDbServiceRunner = _container.Resolve<IRestoreDbServiceRunner>();
        FilesRestoreManager = _container.Resolve<IFilesRestoreManager>();
        FilesDownloadManager = _container.Resolve<IFilesDownloadManager>();
        FilesRestoreHelper = _container.Resolve<IFilesRestoreHelper>();
        MultiDbTaskGuidMapper = _container.Resolve<IMultiDbTaskGuidMapper>();
        DirectoriesService = _container.Resolve<IDirectoriesService>();
        DbRestoreManager = _container.Resolve<IDbRestoreManager>();
        FilesRestoreMapper = _container.Resolve<IFilesRestoreMapper>();
        MultiDbRunnerProvider = _container.Resolve<IMultiDbRunnerProvider>();
        FileIdMapper = _container.Resolve<IFileBackupIdMapper>();
        BackupIdConverter = _container.Resolve<IBackupIdConverter>();
        SynchronizationDatabase = _container.Resolve<ISynchronizationDatabase>();
        RunTasksController = _container.Resolve<IRunTasksController>();
        DatabaseOnlineSwitcher = _container.Resolve<IDatabaseOnlineSwitcher>();
        FiltersManager = _container.Resolve<IFiltersManager>();
        CredentialsStore = _container.Resolve<ICredentialsStore>();
        BackupsReadonlyRepo = _container.Resolve<IMultiDbTaskReadonlyRepository>();
        DefaultDbOptionsProvider = _container.Resolve<OneContextNoTransactionDbOptionsProvider>();
        FileDownloader = _container.Resolve<IFileDownloader>();
        SynchronizationManagerInt = _container.Resolve<ISynchronizationManager>();
        FileUploader = _container.Resolve<IFileUploader>();
        BackupService = _container.Resolve<IDatabaseBackupTasksServiceApiErp>();
        PostgresDumpToolsRepairer = _container.Resolve<IPostgresDumpToolsRepairer>();
        PostgresDumpToolsVersionResolver = _container.Resolve<IPostgresDumpToolsVersionResolver>();
        EventsClient = _container.Resolve<EventsClient>();
    }

    private void ConfigureUnityLogging(IUnityContainer container) => container.AddExtension(new UnityLoggingExtension(Logger));

    private void ConfigureNlogLogging()
    {
        // The logger is registered as an instance, so components that take ILogger receive the
        // per-user logger.
        _logger = _cymevelLogManager.CreateLoggerForUser(LoggedUserContext);
        _container.RegisterInstance(_logger);
    }

    public void RegisterDependencies()
    {
        // Any constructor parameter of type CancellationToken resolved from this container gets
        // the logout token.
        _container.RegisterInstance<CancellationToken>(LogoutCTS.Token);
        _container.RegisterFileBackupComponents();
        _container.RegisterSecurityComponents();
        _container.RegisterProfileConfiguration();
        _container.RegisterDatabaseProviders(LoggedUserContext);
        _container.RegisterSynchDatComponents(LoggedUserContext);
        _container.RegisterLogProviders();
        _container.RegisterSchedulesComponents();
        _container.ConfigureDataAccessLayer();
        _container.RegisterDatabaseBackupStuff(LoggedUserContext);
        // Called a second time, now with the user context and Logger, which by this point is the
        // per-user logger.
        _container.RegisterProfileConfiguration(LoggedUserContext, Logger);
        _container.RegisterTaskManagementComponents();
        _container.RegisterTaskGroupComponents();
        // Adds the communication registrations, including the singleton status sender and events
        // client used during start-up.
        _container.RegisterCommunicationComponents();
        _container.RegisterSynchronizationComponents();
        _container.RegisterTransferComponents();
        _container.RegisterHighLevelServices();
        _container.RegisterSettingsComponents();
        _container.RegisterFilesRestoreComponents(LoggedUserContext);
        _container.RegisterDatabaseRestoreDependencies(LoggedUserContext);
        _container.RegisterSystemServices();
        VersionMigration.DIContainer.UnityRegistration.RegisterMigrationComponents(_container);
        _container.RegisterPostgresComponents();
    }

    private void InitServices()
    {
        // Hands over the facade's own LogoutCTS, so cancelling it in Dispose reaches the services
        // started here.
        var temp = new UserContextInitializer(_container, LoggedUserContext, LogoutCTS);
        temp.InitializeServices();
    }

    /// <summary>
    /// Adds a named client whose timeout is given in seconds (default 240), with the Expect:
    /// 100-continue header turned off and a primary handler that keeps no cookies.
    /// </summary>
    private void AddHttpClientConfiguration(ServiceCollection collection, string clientName, int timeout = 240)
    {
        collection
            .AddHttpClient(clientName, client =>
            {
                // Without Expect: 100-continue, requests with a body send it straight away instead
                // of first waiting for the server's 100 reply.
                client.DefaultRequestHeaders.ExpectContinue = false;
                client.Timeout = TimeSpan.FromSeconds(timeout);
            })
            .ConfigurePrimaryHttpMessageHandler(() => new HttpClientHandler { UseCookies = false });
    }

    private void RegisterHttpClient()
    {
        var services = new ServiceCollection();
        // Components must ask the factory for these exact names to get these settings; the first
        // client times out after 240 seconds.
        AddHttpClientConfiguration(services, "LoggedUserHttpClientBase_DefaultHttpClientName", timeout: 240);
        AddHttpClientConfiguration(services, "LongTimeoutClient", timeout: LoggedUserHttpClientBase.LONG_TIMEOUT_HTTP_TIMEOUT);
        // BuildServiceProvider with the Unity container copies the ServiceCollection
        // registrations, including the HTTP client factory, into _container; the returned provider
        // is not kept.
        services.BuildServiceProvider(_container);
    }

    private void ReloadEncryptionKeys()
    {
        try
        {
            var creator = _container.Resolve<EncryptionStreams.Crypt.CryptingProperties>();
            // Only CryptoException is caught and logged as a warning, so login goes on without
            // reloaded keys; any other exception propagates to the caller.
            creator.Reload();
        }
        catch (CryptoException ex)
        {
            Logger.Warn(ex, "{message}", "Error reloading encryption keys");
        }
    }

    protected virtual void Dispose(bool disposing)
    {
        // Makes repeated calls, including the finalizer after an explicit Dispose, do nothing.
        if (_disposedValue) return;

        try
        {
            // Cancelling first lets services holding the token see cancellation before the
            // container disposes the instances it owns.
            LogoutCTS.Cancel();
            _container.Dispose();
        }
        catch (Exception)
        {
            // Any exception is logged only, and the finally block still marks the facade disposed,
            // so a failed Dispose is not retried.
            _logger?.Warn("{message}", "Error while disposing user facade");
        }
        finally
        {
            _disposedValue = true;
        }
    }

    /// <summary>
    /// Runs only if Dispose was never called, because Dispose suppresses finalization.
    /// </summary>
    ~WindowsUserFacade()
    {
        Dispose(disposing: false);
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        // Finalization is suppressed because the cleanup has already run.
        GC.SuppressFinalize(this);
    }
}
