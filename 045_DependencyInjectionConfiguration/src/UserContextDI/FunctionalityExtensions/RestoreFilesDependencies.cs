/*
 * Registers the file-restore helpers and services as transient types: progress handler, mapper,
 * helper, restore service and download service. Each resolve therefore gets its own object.
 */
using CoreStructure.HighLevelLogic.RestoreFiles;
using Helpers;
using HighLevel.Managers.FilesRestoreServices;
using HighLevel.Managers.FilesRestoreServices.Helpers;
using Unity;

namespace DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions
{
    public static class RestoreFilesDependencies
    {
        /// <summary>
        /// The user context parameter is accepted but not read by any of these registrations.
        /// </summary>
        public static void RegisterFilesRestoreComponents(this IUnityContainer container, ILoggedUserContext loggedUserContext) {
            container.RegisterType<IFilesRestoreProgressHandler, FilesRestoreProgressHandler>();
            container.RegisterType<IFilesRestoreMapper, FilesRestoreMapper>();
            container.RegisterType<IFilesRestoreHelper, FilesRestoreHelper>();
            container.RegisterType<IFilesRestoreService, FilesRestoreService>();
            container.RegisterType<IFilesDownloadService, FilesDownloadService>();
        }
    }
}
