/*
 * Fills a Unity container with what the database-backup feature needs for one logged-in user, then
 * starts its background parts. RegisterDatabaseBackupStuff first registers per-user option
 * objects, then the core backup services, then the workflow steps, and last the backup-activity
 * pipeline: serializer, SQLite storage, sender, backend transfer and periodic checker.
 * InitDatabaseBackupServices must run afterwards on the same container, because it resolves the
 * activity checker and the backup starter. Singleton registrations give one shared instance per
 * container, and plain RegisterType registrations build a new object on each resolve.
 */
using CoreStructure.MultiDatabaseBackup;
using Activities;
using ActivitiesImpl;
using ApiControllers;
using AuthServices.Common.Identity;
using Core.Event_logs;
using CoreLayer.ZipFiles;
using Microsoft.Extensions.Primitives;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Web;
using CoreStructure.Activities;
using CoreStructure.BackupHistory;
using CoreStructure.HighLevelLogic;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.MultiDatabaseBacup;
using CoreStructure.MultiTaskTransferInformation.Interface;
using CoreStructure.Physical_disk_information;
using CoreStructure.RestoreServices;
using CoreStructure.TaskScheduler;
using CoreStructure.TaskScheduler.MigrationToNewSchedules;
using CoreStructure.TransferGroups;
using CoreStructure.UserConfig.RestoreDistributionTasks;
using EncryptionClasses.Hashers.FileHasher.Impl;
using EncryptionStreams.abstractions;
using EncryptionStreams.excetions;
using EncryptionStreams.helpers;
using EncryptionStreams.impl;
using FileDownload;
using FileDownloader;
using HighLevel.Managers;
using HighLevel.Managers.DatabaseBackupServices;
using HighLevel.Managers.FilesBackupsServices;
using HighLevel.Managers.FilesRestoreServices;
using HighLevel.Managers.ScheduleServices;
using Microsoft.Win32;
using MSSqlServerBackup;
using MSSqlServerBackup.FileCompression;
using MSSqlServerBackup.MultiDatabaseBackup.Impl;
using MSSqlServerBackup.Services;
using MSSqlServerBackup.Workflow;
using MSSqlServerBackup.Workflow.Services.Impl;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using MSSqlServerBackup.Workflow.State;
using MSSqlServerBackup.Workflow.Steps;
using NewGenLibrary.Sockets.ClientTcp;
using NewGenLibrary.Sockets.ConfigurationTcpSocket;
using NLog;
using RestoreServices;
using Schedules;
using SynchDb;
using SynchDb.MultiDatabaseBackup.Impl;
using System.Threading;
using CoreStructure.Profiles;
using Helpers;
using SqliteBackedSynchronizationProvider;
using Profiles;
using Unity;
using Unity.Injection;

namespace CoreLayer.UserContextDI.FunctionalityExtensions
{
    public static class DatabaseBackupDependencyInjectionExtensions
    {
        /// <summary>
        /// Registration order matters only where this method resolves something at once. Creating
        /// the workflow cancellation object resolves ILogger straight away, so ILogger must already
        /// be registered before this is called. The logged user context supplies the profile
        /// directory that holds the SQLite activity database.
        /// </summary>
        public static void RegisterDatabaseBackupStuff(this IUnityContainer container, ILoggedUserContext loggedUserContext)
        {
            RegisterConfigEntities(container, loggedUserContext);

            // One cancellation object is registered under both of its interfaces. A consumer
            // asking for either interface therefore reaches the same instance and its state.
            IWorkflowCancellation workflowCancellation = new SimpleWorkflowCancellation(container.Resolve<ILogger>());
            container.RegisterInstance(workflowCancellation);
            container.RegisterInstance(workflowCancellation as IWorkflowCancellationCreateCancel);

            container.RegisterSingleton<IMultiDbRunnerProvider, MultiDbRunnerProvider>();
            container.RegisterSingleton<IMultiDatabaseBackupRunManager, MultiDatabaseBackupRunManager>();

            container.RegisterSingleton<WorkflowHostInicialiser>();

            container.RegisterSingleton<global::MSSqlServerBackup.Workflow.Services.Interfaces.IWorkflowErrorManager,
                DatabaseBackupErrorHandler>();

            container.RegisterSingleton<global::Communication.BackupTasks.IBackupTasksClient,
                global::Communication.BackupTasks.BackupTasksClient>();


            container.RegisterSingleton<MSSqlServerBackup.IBackupVerifier, global::MSSqlServerBackup.BackupVerifier>();

            container.RegisterSingleton<IServiceLevelLockManager, ServiceLevelLockManager>();

            container
                .RegisterSingleton<global::MSSqlServerBackup.Workflow.Services.Interfaces.IWorkflowConfiguration,
                global::MSSqlServerBackup.Workflow.Services.Impl.SimpleWorkflowConfiguration>();

            container
                .RegisterSingleton<global::MSSqlServerBackup.Workflow.Services.Interfaces.
                    ITransferGroupInformationProvider,
                    global::MSSqlServerBackup.Workflow.Services.Impl.SimpleTransferInformationProvider>();

            container.RegisterSingleton<IMultiDatabaseBackupCRUD, SQLiteSynchronizationMultiDatabase>();
            // This one is transient, so each resolve gets a new association manager, unlike the
            // singletons around it.
            container.RegisterType<IMultiDatabaseTaskScheduleAssociationManager, MultiDatabaseTaskScheduleAssociationManager>();

            // RegisterHighLevelServices also registers this mapping. Unity keeps the last
            // registration for a type, so if both run on one container, the later one is what
            // resolves.
            container.RegisterSingleton<IMultiDbTaskService, MultiDbTaskService>();

            container.RegisterType<IZipFileVerificationTools, ZipFileVerificationTools>();
            // The factory runs on each resolve and builds a fresh list holding MSZipCompressor and
            // then SharpZipLibCompressor, in that order. The list is immutable, so Add or Remove
            // through IList throws NotSupportedException.
            container.RegisterFactory<IList<IFileCompressor>>(c => new List<IFileCompressor>()
            {
                c.Resolve<MSZipCompressor>(),
                c.Resolve<SharpZipLibCompressor>()
            }.ToImmutableList());

            container.RegisterType<IBackupInformationWriterFactory, BackupInformationWriterFactory>();

            // InjectionConstructor makes Unity use the constructor that takes a
            // SendingEventsToRemote. That argument is resolved from the container.
            container.RegisterSingleton<IDatabaseBackupHistoryStorage, StorignOnlyLogicalEvents>(
                new InjectionConstructor(new ResolvedParameter<SendingEventsToRemote>()));

            container.RegisterType<BackupHistoryEventCRUD>();

            container.RegisterType<ICompressedZipArchiveValidator, SimpleZipValidator>();

            // SimpleSmoWrapper serves both ISmoWrapper and IServerInformationProvider through two
            // transient mappings. Each resolve of either interface builds its own instance, so
            // they share nothing.
            container.RegisterType<ISmoWrapper, SimpleSmoWrapper>();

            container.RegisterType<IServerInformationProvider, SimpleSmoWrapper>();

            container.RegisterType<ITaskNameGenerator, TaskNamesGenerator>();

            container.RegisterSingleton<ITranferGroupInRsyncRegistrationManager, TransferGroupRegistrationManager>();



            container.RegisterType<IFromIbardToAppTriggersConverter, FromIbardToAppTriggersConverter>();




            container.RegisterType<IMultiDbTaskGuidMapper, MultiDbTaskGuidIdMapper>();

            container.RegisterType<ISqlServerInformationService, SqlServerInformationService>();
           



            RegisterDatabaseBackupWorkflowRelatedStuff(container);

            RegisterActivityRelatedStuff(container, loggedUserContext);

        }


        /// <summary>
        /// Every part of the DatabaseBackupProcessInformation activity pipeline is a container
        /// singleton, so each part is shared by all its consumers. Their option instances come from
        /// RegisterConfigEntities, which runs earlier.
        /// </summary>
        private static void RegisterActivityRelatedStuff(IUnityContainer container, ILoggedUserContext loggedUserContext)
        {
            container
                .RegisterSingleton<IActivitySerializer<DatabaseBackupProcessInformation>,

                    DatabaseBackupProcessInformationActivitySerializer>();


            container
                .RegisterSingleton<IActivitiesLocalStorage<DatabaseBackupProcessInformation>,
                    SqliteActivityStorage<DatabaseBackupProcessInformation>>();

            container
                .RegisterSingleton<IActivitySender<DatabaseBackupProcessInformation>,
                    ActivitySender<DatabaseBackupProcessInformation>>();

            container.RegisterSingleton<ActivityBackendTransfer<DatabaseBackupProcessInformation>>();

            container
                .RegisterSingleton<ILocalActivityPeriodicChecker<DatabaseBackupProcessInformation>,
                    LocalActivityPeriodicChecker<DatabaseBackupProcessInformation>>();
        }

        private static void RegisterConfigEntities(IUnityContainer container, ILoggedUserContext loggedUserContext)
        {

            // The database file is activities.db in the user's profile directory. The restore
            // registrations use the same path with a different second argument, so several
            // activity types share one file.
            container.RegisterInstance(new SqliteActivityStorageDatabaseOptions<DatabaseBackupProcessInformation>(Path.Combine(loggedUserContext.ProfileDirPath, "activities.db") , "BackupHistoryActivities"));

            container
                .RegisterInstance<IActivityBackendInformation<DatabaseBackupProcessInformation>>(
                    new ActivityBackendInformation<DatabaseBackupProcessInformation>(null));

            container.RegisterInstance(
                new LocalActivityPeriodicCheckerOptions<DatabaseBackupProcessInformation>());
        }

        /// <summary>
        /// Workflow steps are transient, so each resolve gets a fresh step object. Each
        /// synchronization provider is a single instance keyed by its closed generic interface, so
        /// every resolve for one step type returns that same provider.
        /// </summary>
        private static void RegisterDatabaseBackupWorkflowRelatedStuff(IUnityContainer container)
        {
            container.RegisterType<Step_1_GetBackupTaskInformationStep>();
            container.RegisterType<DumpDatabaseStep>();
            container.RegisterType<RegisterTransferGroupStep>();
            container.RegisterType<SendFileToRsyncStep>();

            container.RegisterType<CloseTransferGroupStep>();
            container.RegisterType<RemoveFileStep>();
            container.RegisterType<Step_VerifyDump>();
          

            container.RegisterInstance<ISynchronizationProvider<DumpDatabaseStep>>(new SimpleSynchronizationProvider<DumpDatabaseStep>(3));
            container.RegisterInstance<ISynchronizationProvider<SendFileToRsyncStep>>(new SimpleSynchronizationProvider<SendFileToRsyncStep>(2));
        }


        /// <summary>
        /// Call this after RegisterDatabaseBackupStuff. It serves the backup activity checker with
        /// the given token, then blocks on the task from StartService. Wait rethrows any failure
        /// wrapped in an AggregateException.
        /// </summary>
        public static void InitDatabaseBackupServices(this IUnityContainer container,
            CancellationToken cancellationToken)
        {
            container.Resolve<LocalActivityPeriodicChecker<DatabaseBackupProcessInformation>>().Serve(cancellationToken);
            container.Resolve<IDatabaseBackupStarter>().StartService().Wait();
        }
    }

}
