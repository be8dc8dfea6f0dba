/*
 * Registers the SQL Server restore services and two parallel activity pipelines, one for
 * RestoreHistoryActivity and one for SummaryRestoreHistoryActivity. Each pipeline has a
 * serializer, SQLite storage, sender, backend transfer and periodic checker. The option objects
 * for both pipelines are fixed instances keyed by their generic type, so the two sets never
 * collide. InitDatabaseRestoreServices runs after registration and serves the
 * RestoreHistoryActivity checker with a caller's cancellation token.
 */
using System.IO;
using System.Threading;
using Activities;
using ActivitiesImpl;
using CoreStructure.Activities;
using CoreStructure.FileDownloader;
using CoreStructure.Profiles;
using CoreStructure.RestoreServices;
using DirectoryRestore;
using FileDownload;
using FileDownloader;
using Helpers;
using NetworkExceptions;
using NewGenLibrary.Sockets.ConfigurationTcpSocket;
using RestoreServices;
using Schedules;
using SqliteBackedSynchronizationProvider;
using Unity;

namespace CoreLayer.UserContextDI.FunctionalityExtensions
{
    public static class RestoreMsSqlDependencies
    {
        public static void RegisterRestoreMsSqlDependencies(this IUnityContainer container, ILoggedUserContext loggedUserContext)
        {
            // Only the memory status handler is a singleton here. The progress handler,
            // downloader, files manager and restore service are transient.
            container.RegisterSingleton<IMemoryStatusHandler, MemoryStatusHandler>();

            container.RegisterType<IProgressHandler, ProgressHandler>();

            // The class is written with its namespace, FileDownload.FileDownloader, because a
            // FileDownloader namespace is also imported.
            container.RegisterType<IFileDownloader, FileDownload.FileDownloader>();
            container.RegisterType<IFilesManager, FilesManager>();
            container.RegisterType<IMSSqlServerRestoreService, MSSqlServerRestoreService>();

            RegisterConfigEntities(container, loggedUserContext);

            RegisterRestoreActivitiesStuff(container);


        }


        /// <summary>
        /// This registers the same five singleton components for each of the two activity types.
        /// Registrations are keyed by the closed generic type, so the RestoreHistoryActivity and
        /// SummaryRestoreHistoryActivity parts are separate instances.
        /// </summary>
        public static void RegisterRestoreActivitiesStuff(IUnityContainer container)
        {
            container
                    .RegisterSingleton<IActivitySerializer<RestoreHistoryActivity>,
                        NewtonsoftActivitySerializer<RestoreHistoryActivity>>();
                container
                    .RegisterSingleton<IActivitiesLocalStorage<RestoreHistoryActivity>,
                        SqliteActivityStorage<RestoreHistoryActivity>>();

            container
                    .RegisterSingleton<IActivitySender<RestoreHistoryActivity>,
                        ActivitySender<RestoreHistoryActivity>>();

                container.RegisterSingleton<ActivityBackendTransfer<RestoreHistoryActivity>>();

                container
                    .RegisterSingleton<ILocalActivityPeriodicChecker<RestoreHistoryActivity>,
                        LocalActivityPeriodicChecker<RestoreHistoryActivity>>();


                container
                    .RegisterSingleton<IActivitySerializer<SummaryRestoreHistoryActivity>,
                        NewtonsoftActivitySerializer<SummaryRestoreHistoryActivity>>();
                container
                    .RegisterSingleton<IActivitiesLocalStorage<SummaryRestoreHistoryActivity>,
                        SqliteActivityStorage<SummaryRestoreHistoryActivity>>();

                container
                    .RegisterSingleton<IActivitySender<SummaryRestoreHistoryActivity>,
                        ActivitySender<SummaryRestoreHistoryActivity>>();

                container.RegisterSingleton<ActivityBackendTransfer<SummaryRestoreHistoryActivity>>();

                container
                    .RegisterSingleton<ILocalActivityPeriodicChecker<SummaryRestoreHistoryActivity>,
                        LocalActivityPeriodicChecker<SummaryRestoreHistoryActivity>>();

            }

        /// <summary>
        /// Each activity type gets three fixed instances: storage options, backend information and
        /// checker options.
        /// </summary>
        private static void RegisterConfigEntities(IUnityContainer container, ILoggedUserContext loggedUserContext)
        {

            // Both restore activity types store in the same activities.db under the profile
            // directory, told apart by the second argument. The summary one is
            // SummaryRestoreHistoryActivity, in the singular, while the other is
            // RestoreHistoryActivities.
            container.RegisterInstance(new SqliteActivityStorageDatabaseOptions<RestoreHistoryActivity>(Path.Combine(loggedUserContext.ProfileDirPath, "activities.db"),  "RestoreHistoryActivities"));

            container
                .RegisterInstance<IActivityBackendInformation<RestoreHistoryActivity>>(
                    new ActivityBackendInformation<RestoreHistoryActivity>(null));

            container.RegisterInstance(
                new LocalActivityPeriodicCheckerOptions<RestoreHistoryActivity>());


            container.RegisterInstance(new SqliteActivityStorageDatabaseOptions<SummaryRestoreHistoryActivity>(Path.Combine(loggedUserContext.ProfileDirPath, "activities.db"),
                    "SummaryRestoreHistoryActivity"));
            container
                .RegisterInstance<IActivityBackendInformation<SummaryRestoreHistoryActivity>>(
                    new ActivityBackendInformation<SummaryRestoreHistoryActivity>(null));

            container.RegisterInstance(
                new LocalActivityPeriodicCheckerOptions<SummaryRestoreHistoryActivity>());

        }

        /// <summary>
        /// Call this after RegisterRestoreMsSqlDependencies so the checker's dependencies exist. It
        /// resolves the concrete RestoreHistoryActivity checker and passes it the token.
        /// </summary>
        public static void InitDatabaseRestoreServices(this IUnityContainer container, CancellationToken cancellationToken)
        {
            container.Resolve<LocalActivityPeriodicChecker<RestoreHistoryActivity>>().Serve(cancellationToken);
        }

    }

}
