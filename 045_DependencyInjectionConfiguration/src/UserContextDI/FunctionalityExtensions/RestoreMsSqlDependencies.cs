/*
 * Registers the database restore services for SQL Server and Postgres in a Unity container. The
 * restore process state handler and the memory status handler are the only singletons, so every
 * restore service resolved from this container shares them. All other types are transient and get
 * a new instance on each resolve.
 */
using Helpers;
using RestoreServices.RestoreState;
using RestoreServices.Services;
using RestoreServices.Steps;
using RestoreServices;
using Unity;
using CoreStructure.FileDownloader;
using CoreStructure.RestoreServices;
using CoreStructure.RestoreServices.RestoreState;
using CoreStructure.RestoreServices.Steps;
using DependencyInjectionConfiguration.UserContextDI;
using FileDownload;
using FileUpload;

namespace DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions
{
    public static class RestoreMsSqlDependencies
    {
        public static void RegisterDatabaseRestoreDependencies(
            this IUnityContainer container,
            ILoggedUserContext loggedUserContext)
        {
            // One instance per container, so state written by one restore step is visible to every
            // later step and service.
            container.RegisterSingleton<IRestoreProcessStateHandler, RestoreProcessStateHandler>();
            container.RegisterSingleton<IMemoryStatusHandler, MemoryStatusHandler>();
            // RegisterType with no lifetime gives a new DbRestoreMapper each time
            // IDbRestoreManager is resolved.
            container.RegisterType<IDbRestoreManager, DbRestoreMapper>();
            container.RegisterType<IProgressHandler, ProgressHandler>();
            container.RegisterType<IFileDownloader, FileDownloader>();
            container.RegisterType<IFileUploader, FileUploader>();
            container.RegisterType<IFilesManager, FilesManager>();
            container.RegisterType<ISqlServerProcessSteps, SqlServerProcessSteps>();
            container.RegisterType<ISqlServerRestoreService, SqlServerRestoreService>();

            // Unity builds registrations lazily at resolve time, so their order here does not
            // matter.
            container.RegisterType<IPostgresRestoreService, PostgresRestoreService>();
            container.RegisterType<IPostgresProcessSteps, PostgresProcessSteps>();
        }
    }
}
