/*
 * Registers the high-level managers that sit above the backup, schedule and restore components.
 * The backups manager, multi-database task service, restore runner and files restore manager are
 * singletons. The database backup, filter and schedule managers are transient and are built anew
 * on each resolve.
 */
using CoreStructure.HighLevelLogic;
using CoreStructure.HighLevelLogic.RestoreFiles;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.RestoreServices;
using HighLevel.Managers;
using HighLevel.Managers.FilesBackupsServices;
using HighLevel.Managers.FilesRestoreServices;
using HighLevel.Managers.ScheduleServices;
using MSSqlServerBackup;
using RestoreServices;
using Unity;
using BackupsManager = HighLevel.Managers.FilesBackupsServices.BackupsManager;

namespace CoreLayer.UserContextDI.FunctionalityExtensions
{
    public static class HighLevelServicesDependencies
    {
        public static void RegisterHighLevelServices(this IUnityContainer container)
        {
            container
                .RegisterSingleton<IBackupsManager, BackupsManager>();
            container
                .RegisterType<IDatabaseBackupManager, DatabaseBackupManager>();
            container
                .RegisterType<IFiltersManager, FiltersManager>();
            // RegisterDatabaseBackupStuff registers the same mapping. Whichever registration runs
            // last is the one Unity resolves.
            container.RegisterSingleton<IMultiDbTaskService, MultiDbTaskService>();

            container.RegisterType<IScheduleService, ScheduleService>();
            container.RegisterType<IScheduleActionsManager, ScheduleActionsManager>();

            container.RegisterSingleton<IRestoreServiceRunner, RestoreServiceRunner>();


            container.RegisterSingleton<IFilesRestoreManager, FilesRestoreManager>();
        }
    }
}
