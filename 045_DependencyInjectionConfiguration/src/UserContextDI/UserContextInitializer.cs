/*
 * Runs the start-up sequence for a logged-in user's services, resolving each one from a Unity
 * container that already holds all registrations. InitializeServices fixes the order: the local
 * database is brought to the newest version, then default values and credentials are loaded, then
 * long-running services start, then backup and cleanup services, and last stored tasks and
 * schedules are migrated. The database steps block on their tasks with Wait, so the caller
 * continues only after that work has finished. Several services receive the token of the logout
 * cancellation source, which ties their work to the user's session.
 */
using SynchDb;
using CoreStructure.TaskScheduler;
using CoreStructure;
using Unity;
using CoreStructure.TransferTasksManagement;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using HighLevel.CleanupServices;
using UpdateConsumer;
using DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions;
using CoreStructure.FunctionalSubsystems;
using BackupManagement.SourceAccess.VSS;
using RemoteCommands;
using WebSocketCommunication.BackgroundServices;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using TransferGroupsComponents;
using VersionMigration.Interfaces;
using SynchDb.Helpers;
using CoreStructure.HighLevelLogic;
using SynchDb.Migrations;
using Helpers;
using VersionMigration;
using System.Threading.Tasks;

namespace DependencyInjectionConfiguration.UserContextDI;

public class UserContextInitializer
{
    // Make private not to allow resolving from outside.
    private readonly IUnityContainer _container;
    private readonly ILoggedUserContext _loggedUserContext;
    /// <summary>
    /// Owned by the caller; only its Token is read here, and cancelling it is left to the owner.
    /// </summary>
    private readonly System.Threading.CancellationTokenSource _logoutCts;

    public UserContextInitializer(IUnityContainer container, ILoggedUserContext loggedUserContext, System.Threading.CancellationTokenSource logoutCts)
    {
        _container = container;
        _loggedUserContext = loggedUserContext;
        _logoutCts = logoutCts;
    }

    public void InitializeServices()
    {
        // Migration runs before InitializeDatabase so that default values are written into a
        // database already at the newest version.
        EnsureDatabaseMigration();
        InitializeDatabase();

        StartServices();
        InitializeBackupAndCleanup();
        MigrateTasksAndSchedules();
    }

    private void EnsureDatabaseMigration()
    {
        var migrationManager = _container.Resolve<SyncDbMigrationManager>();
        var scheduleMigrator = _container.Resolve<IScheduleMigrator>();
        // CancellationToken.None means logout can't interrupt the migration; Wait blocks this
        // thread and surfaces a failure as an AggregateException.
        migrationManager.EnsureDatabaseExistInNewestVersion(scheduleMigrator, System.Threading.CancellationToken.None).Wait();
    }

    private void InitializeDatabase()
    {
        var db = _container.Resolve<SQLiteSynchronizationDatabase>();
        var scheduler = _container.Resolve<IScheduler>();
        // Resolves the provider registered under the name "OneContextNoTransaction"; an unnamed
        // Resolve would look up a different registration.
        var dbOptionsProvider = _container.Resolve<IDbOptionsProvider>("OneContextNoTransaction").CreateOptions();
        db.InitializeDefaultValues(scheduler, dbOptionsProvider).Wait();

        var credentialsStore = _container.Resolve<ICredentialsStore>();
        // Credentials are loaded after the database is initialized and before any service that may
        // need them is started.
        credentialsStore.LoadAllCredentials();
    }

    private void StartServices()
    {
        var updateConsumer = _container.Resolve<UpdateConsumer.UpdateConsumer>();
        var synchronizationManager = _container.Resolve<ISynchronizationManager>();
        // The synchronization manager starts with the current user's auth token.
        synchronizationManager.Start(_loggedUserContext.UserAuthToken.Token);
        var downloadStatistics = _container.Resolve<IUploadTasksStatistics>();
        downloadStatistics.Start();
        var transferTasksManager = _container.Resolve<ITransferTasksManager>();
        transferTasksManager.StartTransferSessions();
        var kafkaProducer = _container.Resolve<IKafkaSender>();
        // IKafkaSender is a container singleton, so this Init with the user's token configures the
        // one instance that every later Resolve returns.
        kafkaProducer.Init(_loggedUserContext.UserAuthToken.Token);
        var sourceAccessManager = _container.Resolve<ISourceAccessManager>();
        // The shadow copy manager is resolved from the same container and handed over, so the
        // source access manager uses the container-built instance.
        sourceAccessManager.InitializeShadowCopyManager(_container.Resolve<ShadowCopyManager>());

        var taskManagementFacade = _container.Resolve<ITaskManagementFacade>();
        taskManagementFacade.AddDefaultBackupTaskIfNecessary();

        var eventsClient = _container.Resolve<EventsClient>();
        Task.FromResult(eventsClient.Connect());

        var socketConnectionMaintainer = _container.Resolve<ISocketConnectionMaintainer>();
        // Gets a five-minute span and the logout token, which links its work to the session's
        // lifetime.
        socketConnectionMaintainer.Init(System.TimeSpan.FromMinutes(5), _logoutCts.Token);
    }

    private void InitializeBackupAndCleanup()
    {
        // Extension method on the container; it receives the same logout token as the cleaners
        // below.
        _container.InitDatabaseBackupServices(_logoutCts.Token);

        var backupTaskCleaner = _container.Resolve<IBackupTaskCleaner>();
        backupTaskCleaner.Init(_logoutCts.Token);

        var cleanupService = _container.Resolve<ISoftDeletedCleanupService>();
        cleanupService.StartAsync(_logoutCts.Token);
    }

    private void MigrateTasksAndSchedules()
    {
        var taskMigrator = _container.Resolve<ITaskMigrator>();
        // Migrations run last, after the services they may touch have been started.
        taskMigrator.MigrateTasks(_logoutCts.Token);

        var schedulePowerSettingsMigration = _container.Resolve<ISchedulePowerSettingsMigration>();
        schedulePowerSettingsMigration.MigrateSchedules();

        var multiDbTaskServerMigrator = _container.Resolve<IMultiDbTaskServerMigrator>();
        multiDbTaskServerMigrator.MigrateServersInMultiDbTasks(_logoutCts.Token);
    }
}
