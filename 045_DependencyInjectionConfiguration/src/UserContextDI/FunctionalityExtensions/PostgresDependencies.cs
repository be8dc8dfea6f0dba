/*
 * Registers the PostgreSQL backup components: exception mapping, install and path lookup, server
 * information, file names, database wrapping, the backup service and dump-tool repair and version
 * resolution. Each is transient, so every resolve builds a new object.
 */
using CoreStructure.PostgreSQLBackup;
using CoreStructure.PostgreSQLBackup.Backup;
using CoreStructure.PostgreSQLBackup.Helpers;
using PostgreSQLBackup;
using PostgreSQLBackup.Helpers;
using PostgreSQLBackup.Services;
using Unity;

namespace DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions
{
    public static class PostgresDependencies
    {
        public static void RegisterPostgresComponents(this IUnityContainer container)
        {
            container.RegisterType<IPostgresExceptionMapper, PostgresExceptionMapper>();
            // Binds the Windows-specific implementation of PostgreSQL paths; the install locator
            // below is bound to a Windows implementation as well.
            container.RegisterType<IPostgresPaths, WindowsPostgresPaths>();
            container.RegisterType<IPostgresInfoProvider, PostgresServerInformationService>();
            container.RegisterType<IFileNamesProvider, FileNamesProvider>();
            container.RegisterType<IPostgresDatabaseWrapper, PostgresDatabaseWrapper>();
            container.RegisterType<IPostgresBackupService, PostgresBackupService>();
            container.RegisterType<IPostgresInstallLocator, WindowsPostgresInstallLocator>();
            // Repair and version resolution of the dump tools are separate services, each resolved
            // fresh wherever it is injected.
            container.RegisterType<IPostgresDumpToolsRepairer, PostgresDumpToolsRepairer>();
            container.RegisterType<IPostgresDumpToolsVersionResolver, PostgresDumpToolsVersionResolver>();
        }
    }
}
