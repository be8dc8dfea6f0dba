/*
 * Registers the files-restore services and the activity pipeline that records FilesRestoreActivity
 * entries, then starts that pipeline's periodic checker. RegisterFilesRestoreComponents does the
 * registration. InitFilesRestoreServices must run afterwards on the same container, and it serves
 * the checker with a caller-supplied cancellation token.
 */
using System.IO;
using System.Threading;
using FileDownload;
using FileDownloader;
using Activities;
using ActivitiesImpl;
using CoreStructure.Activities;
using CoreStructure.HighLevelLogic.RestoreFiles;
using Helpers;
using Schedules;
using SqliteBackedSynchronizationProvider;
using Duplicati.HashBackup;
using HighLevel.Managers.FilesRestoreServices;
using Unity;

namespace CoreLayer.UserContextDI.FunctionalityExtensions
{
    public static class RestoreFilesDepedencies
    {
        public static void RegisterFilesRestoreComponents(this IUnityContainer container, ILoggedUserContext loggedUserContext)
        {
            // These three services are transient, so each resolve builds new instances.
            container.RegisterType<IFilesRestoreProgressHandler, FilesRestoreProgressHandler>();
                container.RegisterType<IDownloadManager, DownloadManager>();
                container.RegisterType<IFilesRestoreService, FilesRestoreService>();

                RegisterConfigEntities(container, loggedUserContext);
                RegisterRestoreActivitiesStuff(container);
        }

        /// <summary>
        /// This pipeline has the same shape as the database-backup one but uses
        /// NewtonsoftActivitySerializer. All five parts are container singletons keyed by
        /// FilesRestoreActivity, so they stay apart from the other activity types.
        /// </summary>
        public static void RegisterRestoreActivitiesStuff(IUnityContainer container)
        {
            container
                .RegisterSingleton<IActivitySerializer<FilesRestoreActivity>,
                    NewtonsoftActivitySerializer<FilesRestoreActivity>>();

               

                container
                    .RegisterSingleton<IActivitiesLocalStorage<FilesRestoreActivity>,
                        SqliteActivityStorage<FilesRestoreActivity>>();


           
            

                container
                    .RegisterSingleton<IActivitySender<FilesRestoreActivity>,
                        ActivitySender<FilesRestoreActivity>>();

                container.RegisterSingleton<ActivityBackendTransfer<FilesRestoreActivity>>();

                container
                    .RegisterSingleton<ILocalActivityPeriodicChecker<FilesRestoreActivity>,
                        LocalActivityPeriodicChecker<FilesRestoreActivity>>();

               
            }

        /// <summary>
        /// RegisterInstance returns these exact option objects on every resolve.
        /// </summary>
        private static void RegisterConfigEntities(IUnityContainer container, ILoggedUserContext loggedUserContext)
        {

            // This uses the same activities.db file in the profile directory as the other activity
            // types, told apart by the FilesRestoreActivities argument.
            container.RegisterInstance(new SqliteActivityStorageDatabaseOptions<FilesRestoreActivity>(Path.Combine(loggedUserContext.ProfileDirPath, "activities.db"),
                    "FilesRestoreActivities"));


            container
                .RegisterInstance<IActivityBackendInformation<FilesRestoreActivity>>(
                    new ActivityBackendInformation<FilesRestoreActivity>(null));

            container.RegisterInstance(
                new LocalActivityPeriodicCheckerOptions<FilesRestoreActivity>());


         
        }

        /// <summary>
        /// Call this after RegisterFilesRestoreComponents. It resolves the concrete checker type
        /// and hands it the token.
        /// </summary>
        public static void InitFilesRestoreServices(this IUnityContainer container, CancellationToken cancellationToken)
        {
            container.Resolve<LocalActivityPeriodicChecker<FilesRestoreActivity>>().Serve(cancellationToken);
        }
    }
}
