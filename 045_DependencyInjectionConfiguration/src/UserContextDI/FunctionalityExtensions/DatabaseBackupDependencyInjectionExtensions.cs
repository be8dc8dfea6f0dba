/*
 * Wires the database-backup subsystem into a Unity container and starts it.
 * RegisterDatabaseBackupStuff maps SQL Server and PostgreSQL connectors, checkers, query
 * executors, compressors, transfer clients and workflow services, then registers the workflow step
 * types and their concurrency gates. InitDatabaseBackupServices must run only after that, because
 * it resolves the backup starter from those registrations and blocks until it has started.
 * RegisterSingleton yields one shared object per container, RegisterType a new object on every
 * resolve, and RegisterInstance hands out an object built here.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading;
using Communication.BackupTasks;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.MSSqlServerBackup.DbFacadeInterfaces;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Workflow.State;
using CoreStructure.MultiTaskTransferInformation.Interface;
using CoreStructure.TaskScheduler.MigrationToNewSchedules;
using Helpers;
using MSSqlServerBackup;
using MSSqlServerBackup.FileCompression;
using MSSqlServerBackup.MSSqlServerDbFacade;
using MSSqlServerBackup.MultiDatabaseBackup.Impl;
using MSSqlServerBackup.Services;
using MSSqlServerBackup.Services.Interfaces;
using MSSqlServerBackup.TransactionLogServices;
using MSSqlServerBackup.Workflow;
using MSSqlServerBackup.Workflow.Services.Impl;
using MSSqlServerBackup.Workflow.Services.Interfaces;
using MSSqlServerBackup.Workflow.State;
using MSSqlServerBackup.Workflow.Steps;
using NLog;
using PostgreSQLBackup.Services;
using Synchronization.Interfaces.Validators;
using Synchronization.Services.Validators;
using Unity;

namespace DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions
{
    public static class DatabaseBackupDependencyInjectionExtensions
    {
        public static void RegisterDatabaseBackupStuff(this IUnityContainer container, ILoggedUserContext loggedUserContext)
        {
            container.RegisterSingleton<IDatabaseBackupStarter, DatabaseBackupStarter>();

            // Built by hand before any lookup that needs it, so ILogger must already be registered
            // in the container when this method is called.
            SimpleWorkflowCancellation simpleWorkflowCancellation = new SimpleWorkflowCancellation(container.Resolve<ILogger>());

            container.RegisterSingleton<ISqlServerConnector, SQLServerConnector>();

            // The same object goes under both cancellation interfaces, so code that creates or
            // cancels a workflow and code that checks for cancellation share one state.
            container.RegisterInstance<IWorkflowCancellation>(simpleWorkflowCancellation);
            container.RegisterInstance<IWorkflowCancellationCreateCancel>(simpleWorkflowCancellation);

            container.RegisterSingleton<IMultiDbRunnerProvider, MultiDbRunnerProvider>();
            container.RegisterSingleton<IMultiDatabaseBackupRunManager, MultiDatabaseBackupRunManager>();

            container.RegisterSingleton<WorkflowHostInicialiser>();

            container.RegisterSingleton<IWorkflowErrorManager, DatabaseBackupErrorHandler>();

            container.RegisterSingleton<IBackupTasksClient, BackupTasksClient>();
            container.RegisterSingleton<ISchedulesClient, SchedulesClient>();

            container.RegisterSingleton<IBackupVerifier, BackupVerifier>();
            container.RegisterSingleton<IDbIntegrityChecker, DbIntegrityChecker>();

            // Both query executors, SQL Server and PostgreSQL, are singletons, so every checker
            // and step in this container shares them.
            RegisterQueryExecutors(container);

            container.RegisterSingleton<IDbZeroChecker, SqlServerIsZeroDbChecker>();
            container.RegisterSingleton<IDbPostgresZeroChecker, PostgresIsZeroDbChecker>();

            container.RegisterSingleton<ISqlServerConnection, SqlServerConnection>();
            container.RegisterSingleton<IPostgreSQLServerConnectionChecker, PostgreSQLServerConnectionChecker>();
            container.RegisterSingleton<IWorkflowConfiguration, SimpleWorkflowConfiguration>();
            container.RegisterSingleton<ITransferGroupInformationProvider, SimpleTransferInformationProvider>();

            container.RegisterType<IErrorOrWarningSender, ErrorOrWarningSender>();
            container.RegisterType<IMultiDatabaseTaskScheduleAssociationManager, MultiDatabaseTaskScheduleAssociationManager>();

            container.RegisterSingleton<IMultiDbTaskService, MultiDbTaskService>();

            container.RegisterSingleton<ILocalBackupService, LocalBackupService>();
            container.RegisterSingleton<IRemoteFileNameProvider, RemoteFileNameProvider>();

            container.RegisterSingleton<ITransactionLogInfoProvider, TransactionLogInfoProvider>();

            container.RegisterSingleton<ITempDirService, TempDirService>();

            SMOWrapperUnityIntegration.RegisterSMOWrapperDependencies(container);

            container.RegisterType<IZipFileVerificationTools, ZipFileVerificationTools>();

            // Each resolve builds a new read-only list holding MSZipCompressor first and
            // SharpZipLibCompressor second, both resolved as concrete classes; consumers that try
            // to add or remove items get NotSupportedException from the immutable list.
            container.RegisterFactory<IList<IFileCompressor>>(c =>
                ImmutableList.ToImmutableList(new List<IFileCompressor>()
                {
                    c.Resolve<MSZipCompressor>(), c.Resolve<SharpZipLibCompressor>()
                }));

            container.RegisterType<IBackupInformationWriterFactory, BackupInformationWriterFactory>();

            container.RegisterType<ICompressedZipArchiveValidator, SimpleZipValidator>();

            container.RegisterType<IServerConnectionManager, ServerConnectionManager>();
            container.RegisterType<IBackupLSNManager, BackupLSNManager>();

            // SimpleSmoWrapper is registered under two interfaces with transient lifetime, so an
            // ISmoWrapper and an IServerInformationProvider resolved together are two separate
            // objects, not one.
            container.RegisterType<ISmoWrapper, SimpleSmoWrapper>();
            container.RegisterType<IServerInformationProvider, SimpleSmoWrapper>();
            container.RegisterType<ITaskNameGenerator, TaskNamesGenerator>();

            container.RegisterSingleton<ITranferGroupInRsyncRegistrationManager, TransferGroupRegistrationManager>();
            container.RegisterType<IFromIbardToAppTriggersConverter, FromIbardToAppTriggersConverter>();
            container.RegisterType<IMultiDbTaskGuidMapper, MultiDbTaskGuidIdMapper>();
            
            container.RegisterSingleton<IServerInformationService, ServerInformationService>();
            container.RegisterType<IBackupVerificationService, BackupVerificationService>();

            container.RegisterType<ISQLServerInfo, SQLServerInfo>();

            container.RegisterType<IDatabaseOnlineSwitcher, DatabaseOnlineSwitcher>();

            // Registers the step types and their throttles after all the services they depend on
            // have been mapped.
            RegisterDatabaseBackupWorkflowRelatedStuff(container);
        }

        private static void RegisterQueryExecutors(IUnityContainer container)
        {
            container.RegisterSingleton<ISqlServerQueryExecutor, SqlServerQueryExecutor>();
            container.RegisterSingleton<PostgreSQLBackup.Services.Interfaces.IPostgreSQLQueryExecutor, PostgreSQLQueryExecutor>();
        }

        private static void RegisterDatabaseBackupWorkflowRelatedStuff(IUnityContainer container)
        {
            // Steps are registered as concrete transient types, so each resolve creates a fresh
            // step object with no state carried over from an earlier run.
            container.RegisterType<Step_1_GetBackupTaskInformationStep>();
            container.RegisterType<RegisterTransferGroupStep>();
            container.RegisterType<Step_CheckIsZeroDb>();
            container.RegisterType<Step_CheckDbIntegrity>();
            container.RegisterType<DumpDatabaseStep>();
            container.RegisterType<PostgresDumpDatabaseStep>();
            container.RegisterType<Step_CompressFileToZipStep>();
            container.RegisterType<IServerConnectionChecker, ConnectionToServerChecker>();
            container.RegisterType<SendFileToRsyncStep>();
            container.RegisterType<CloseTransferGroupStep>();
            container.RegisterType<RemoveFileStep>();
            container.RegisterType<Step_VerifyDump>();
            container.RegisterType<Step_LocalBackup>();
            container.RegisterType<InformFinishedStep>();
            container.RegisterType<Step_10_EndBackup>();

            // A single provider instance throttles every DumpDatabaseStep resolved from this
            // container, capping concurrent dumps at the user-wide limit from
            // MultiDbBackupOptions.
            container.RegisterInstance<ISynchronizationProvider<DumpDatabaseStep>>(
                new SimpleSynchronizationProvider<DumpDatabaseStep>(MultiDbBackupOptions.USER_WIDE_MAX_CONCURRENT_DB_DUMPS));

            // A separate provider with its own limit gates sending backup files, so dumps and
            // uploads are throttled independently.
            container.RegisterInstance<ISynchronizationProvider<SendFileToRsyncStep>>(
                new SimpleSynchronizationProvider<SendFileToRsyncStep>(MultiDbBackupOptions.USER_WIDE_MAX_CONCURRENT_DB_BACKUP_SENDINGS));
        }

        /// <summary>
        /// Resolves the singleton starter and blocks the calling thread on StartService; a failure
        /// inside that task comes back wrapped in an AggregateException from Wait.
        /// </summary>
        public static void InitDatabaseBackupServices(this IUnityContainer container, CancellationToken cancellationToken)
        {
            var backupStarter = container.Resolve<IDatabaseBackupStarter>();
            backupStarter.StartService().Wait();
        }
    }
}
