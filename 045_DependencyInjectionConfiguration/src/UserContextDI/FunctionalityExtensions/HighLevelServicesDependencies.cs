/*
 * Maps the high-level service interfaces for backups, filters, schedules, logs and file and
 * database restore to their implementations. File backup, restore, download, processing status and
 * multi-database task services are container-wide singletons that keep one object across callers,
 * and the rest are transient and created per resolve.
 */
using CoreStructure.HighLevelLogic;
using CoreStructure.HighLevelLogic.RestoreFiles;
using CoreStructure.HighLevelLogic.Schedules;
using HighLevel.Managers.FilesBackupsServices;
using HighLevel.Managers.FilesRestoreServices;
using HighLevel.Managers.LogsServices;
using HighLevel.Managers.ScheduleServices;
using Unity;
using CoreStructure.HighLevelLogic.Logs;
using HighLevel.Managers;
using AuthServices.BackupService;
using MSSqlServerBackup;
using RestoreServices;
using CoreStructure.RestoreServices;

namespace DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions
{
    public static class HighLevelServicesDependencies
    {
        public static void RegisterHighLevelServices(this IUnityContainer container) {
            container.RegisterSingleton<IBackupsManager, FileBackupService>();
            container.RegisterType<ISingleDbBackupService, DatabaseBackupManager>();
            container.RegisterType<IFiltersManager, FiltersManager>();
            // The same singleton mapping to MultiDbTaskService is also made in the database-backup
            // registration; in Unity a later registration of the same interface replaces the
            // earlier default one.
            container.RegisterSingleton<IMultiDbTaskService, MultiDbTaskService>();
            container.RegisterType<IScheduleService, ScheduleService>();
            container.RegisterType<IScheduleActionsManager, ScheduleActionsManager>();

            container.RegisterType<IRestoreDbServiceRunner, RestoreDbServiceRunner>();

            container.RegisterSingleton<IFilesRestoreManager, FilesRestoreManager>();
            container.RegisterSingleton<IFilesDownloadManager, FilesDownloadManager>();
            container.RegisterType<ILogService, LogService>();
            container.RegisterSingleton<IFileBackupProcessingStatusService, FileBackupProcessingStatusService>();
            // Transient, so each consumer gets its own DatabaseBackupTasksServiceApiErp object.
            container.RegisterType<IDatabaseBackupTasksServiceApiErp, DatabaseBackupTasksServiceApiErp>();
        }
    }
}
