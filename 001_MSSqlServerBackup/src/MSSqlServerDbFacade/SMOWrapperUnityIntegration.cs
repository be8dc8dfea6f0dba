/*
 * Registers the SMO wrapper's interface-to-implementation mappings on a Unity container through an
 * extension method, so callers resolve the database, connection, file info, LSN, backup validation
 * and permission services by interface.
 */
using MSSqlServerBackup.MSSqlServerDbFacade.Interfaces;
using MSSqlServerBackup.MSSqlServerDbFacade.Providers;
using MSSqlServerBackup.MSSqlServerDbFacade.Validators;
using Unity;

namespace MSSqlServerBackup.MSSqlServerDbFacade;

public static class SMOWrapperUnityIntegration
{
    public static void RegisterSMOWrapperDependencies(this IUnityContainer container)
    {
        // RegisterType without a lifetime manager uses Unity's default transient lifetime, so each
        // resolve builds a new instance.
        container.RegisterType<IDatabaseProvider, DatabaseProvider>();
        container.RegisterType<IDatabaseInfoProvider, DatabaseInfoProvider>();
        container.RegisterType<IServerConnector, SQLServerConnector>();
        container.RegisterType<IFileInfoProvider, FileInfoProvider>();
        container.RegisterType<ILSNProvider, LSNProvider>();
        container.RegisterType<IBackupIntegrityValidator, BackupIntegrityValidator>();
        container.RegisterType<IMsSqlServerPermissionFixer, MsSqlServerPermissionFixer>();
    }
}
