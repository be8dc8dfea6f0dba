/*
 * Registers the file-backup components for the container. Shadow copy, backup monitoring and
 * source access each get one shared object, while the cache, id mapper and director are created
 * anew on each resolve.
 */
using BackupManagement.SourceAccess;
using BackupManagement.SourceAccess.VSS;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.MultiDatabaseBackup;
using FileBackup.Mappers;
using HighLevel.Managers.FilesBackupsServices;
using Synchronization;
using Synchronization.Providers;
using Unity;

namespace DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions
{
    public static class FileBackupDependencies
    {
        public static void RegisterFileBackupComponents(this IUnityContainer container)
        {
            // Registered as a concrete singleton, so all file backups in this container share one
            // ShadowCopyManager.
            container.RegisterSingleton<ShadowCopyManager>();
            container.RegisterType<IFileSystemInfoCache, FileSystemInfoCache>();
            container.RegisterType<IFileBackupIdMapper, FileBackupIdMapper>();
            // Transient concrete type: every resolve of FileBackupsDirector gets a new director.
            container.RegisterType<FileBackupsDirector>();
            container.RegisterSingleton<IFileBackupMonitorProvider, FileBackupMonitorProvider>();
            container.RegisterSingleton<ISourceAccessManager, SourceAccessManager>();
        }
    }
}
