/*
 * Registers the synchronization database, its entity context, migrations and cleanup in Unity.
 * Paths come from the logged-user context passed in. Several dependencies are resolved immediately
 * during registration rather than later, so ILogger and ILoggedUserContext must already be
 * registered before this method is called.
 */
using HighLevel.CleanupServices;
using SynchDb;
using SynchDb.Migrations;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using NLog;
using Helpers;
using MSSqlServerBackup.ControllerSynchronization;
using CoreStructure.MultiDatabaseBackup;
using DependencyInjectionConfiguration.UserContextDI;
using Unity;

namespace DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions
{
    public static class SynchDatDependencies
    {
        public static void RegisterSynchDatComponents(
           this IUnityContainer container,
           ILoggedUserContext loggedUserContext)
        {

            container.RegisterSingleton<IServiceLevelLockManager, DummyServiceLevelLockManager>();
            // Each resolve builds a new context bound to the synchronization database path read at
            // registration time.
            container.RegisterType<SynchEntitiesDbContext>(new Unity.Injection.InjectionConstructor(loggedUserContext.SynchronizationDatabaseFilePath));
            // These Resolve calls run now, so every SyncDbMigrationManager shares this one context
            // instance, logger and user context instead of fresh ones. If either interface is
            // unregistered, the call fails here.
            container.RegisterType<SyncDbMigrationManager>(new Unity.Injection.InjectionConstructor(
                container.Resolve<SynchEntitiesDbContext>(),
                loggedUserContext.ProfileConfigurationFilePath,
                container.Resolve<ILogger>(),
                container.Resolve<ILoggedUserContext>()));

            container.RegisterSingleton<ISynchronizationDatabase, SQLiteSynchronizationDatabase>();
            container.RegisterSingleton<ISoftDeletedCleanupService, SoftDeletedCleanupService>();
        }
    }
}
