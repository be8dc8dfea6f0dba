/*
 * Registers task management services in Unity. The ID converter, run controller, facade and
 * cleaner are singletons; the database backup service, repository, mapper and migrator are
 * transient. The cleaner's options are registered as a fixed instance.
 */
using HighLevel.CleanupServices;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.HighLevelLogic;
using CoreStructure.AllBackupTypes;
using CoreStructure.HighLevelLogic.TasksHelpers;
using CoreStructure.ProtocolndependentControllers;
using HighLevel;
using HighLevel.TasksHelpers;
using Helpers;
using SynchDb.DomainReposities.BackupConfiguration.DatabaseBackupRepositories;
using SynchDb.DomainReposities.BackupConfiguration.DatabaseBackupServices;
using SynchDb.Helpers;
using Unity;
using System;
using Unity.Lifetime;

namespace DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions
{
    public static class TaskManagementDependencies
    {
        public static void RegisterTaskManagementComponents(this IUnityContainer container)
        {
            container.RegisterSingleton<IBackupIdConverter, BackupIdConverter>();
            container.RegisterSingleton<IRunTasksController, RunTasksController>();
            container.RegisterType<IDatabaseBackupService, DatabaseBackupService>();
            container.RegisterType<IDatabaseBackupRepository, DatabaseBackupRepository>();
            // Singleton facade, so its transient dependencies are built once with it.
            container.RegisterSingleton<ITaskManagementFacade, TaskManagementFacade>();
            container.RegisterType<ITaskMapper, TaskMapper>();
            container.RegisterType<IMultiDbTaskServerMigrator, MultiDbTaskServerMigrator>();
            // Sixty minutes, fixed at registration; this same options object is supplied wherever
            // BackupTaskCleanerOptions is resolved, including to the cleaner.
            container.RegisterInstance(new BackupTaskCleanerOptions(TimeSpan.FromMinutes(60)));
            container.RegisterSingleton<IBackupTaskCleaner, BackupTaskCleaner>();
        }
    }
}
