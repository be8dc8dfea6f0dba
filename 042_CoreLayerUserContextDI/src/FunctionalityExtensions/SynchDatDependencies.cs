/*
 * Registers the synchronization database services for the logged-in user, using file paths from
 * the given user context. ILogger and ILoggedUserContext must already be registered, because they
 * are resolved here.
 */
using Unity;
using SynchDb;
using SynchDb.Migrations;
using Unity.Injection;
using Helpers;
using NLog;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using SynchDb.MultiDatabaseBackup.Impl;

namespace CoreLayer.UserContextDI.FunctionalityExtensions
{
    public static class SynchDatDependencies
    {
        public static void RegisterSynchDatComponents(this IUnityContainer container, ILoggedUserContext loggedUserContext)
        {
            // Each resolve builds a new context opened with the user's synchronization database
            // file path.
            container.RegisterType<SynchEntitiesDbContext>(new InjectionConstructor(loggedUserContext.SynchronizationDatabaseFilePath));
            // The context and the other arguments are resolved once, now, so every migration
            // manager shares this single context instance.
            container.RegisterType<SyncDbMigrationManager>(
                new InjectionConstructor(
                    container.Resolve<SynchEntitiesDbContext>(),
                    loggedUserContext.ProfileConfigurationFilePath,
                    container.Resolve<ILogger>(),
                    container.Resolve<ILoggedUserContext>()
                    )
                );
            var refreshableEAP = new RefreshableEap(new EAPFactory(container.Resolve<ILoggedUserContext>()).GetEAP);
            // One RefreshableEap instance is registered under both interfaces, so both resolve to
            // the same object; its source is the factory's GetEAP method.
            container.RegisterInstance<IEntityActionsPerformer>(refreshableEAP);
            container.RegisterInstance<IRefreshableEap>(refreshableEAP);
            container.RegisterSingleton<ISynchronizationDatabase, SQLiteSynchronizationDatabase>();
            container.RegisterSingleton<IMultiDatabaseBackupCRUD, SQLiteSynchronizationMultiDatabase>();
        }
    }
}
