/*
 * Registers the synchronization pipeline components in Unity: the manager, connection testing,
 * file backup control, transfer group setup, error handling, request and flow processing, backup
 * preparation and the database handles manager. Every registration is a singleton. Any of these
 * that depend on one another therefore share one instance each for the life of the container.
 */
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using Synchronization;
using Synchronization.Interfaces;
using Synchronization.Interfaces.Creators;
using Synchronization.Interfaces.Validators;
using Synchronization.Services;
using Synchronization.Services.Creators;
using Synchronization.Services.Validators;
using Synchronization.SynchronizationErrors;
using HighLevel.SynchronizationDatabaseWrapper;
using Unity;

namespace DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions
{
    public static class SynchronizationDependencies
    {
        public static void RegisterSynchronizationComponents(this IUnityContainer container)
        {
            // A single manager per container, so synchronization state is kept in one place.
            container.RegisterSingleton<ISynchronizationManager, SynchronizationManager>();
            container.RegisterSingleton<IConnectionTester, ConnectionTester>();

            container.RegisterSingleton<IFileBackupControlManager, FileBackupControlManager>();

            // The factory and initializers are singletons, so transfer groups and file state
            // monitors are set up through the same shared objects.
            container.RegisterSingleton<ITransferGroupFactory, TransferGroupFactory>();
            container.RegisterSingleton<IFileStateMonitorInitializer, FileStateMonitorInitializer>();
            container.RegisterSingleton<ITransferGroupInitializer, TransferGroupInitializer>();

            // The error handler and both processors are created once; the processors receive the
            // same handler instance if their constructors ask for it.
            container.RegisterSingleton<ISynchronizationErrorHandler, SynchronizationErrorHandler>();
            container.RegisterSingleton<ISynchronizationRequestProcessor, SynchronizationRequestProcessor>();
            container.RegisterSingleton<ISynchronizationFlowProcessor, SynchronizationFlowProcessor>();

            // A single preparation service shared by every consumer.
            container.RegisterSingleton<IBackupPreparationService, BackupPreparationService>();

            // Регистрируем SynchronizationDatabaseHandlesManager
            container.RegisterSingleton<ISynchronizationDatabaseHandlesManager, SynchronizationDatabaseHandlesManager>();

        }
    }
}
