/*
 * Registers database access for the user context. A single default IDbOptionsProvider is shared,
 * while named IDbOptionsProvider variants are looked up by name, and a SQLite connection provider
 * is bound to the user's synchronization database file.
 */
using CoreStructure;
using DbCommonTools;
using Helpers;
using SynchDb;
using Unity;
using Unity.Injection;

namespace DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions
{
    public static class DatabaseProviders
    {
        public static void RegisterDatabaseProviders(this IUnityContainer container, ILoggedUserContext loggedUserContext)
        {
            container.RegisterSingleton<IDbContextProvider, DBContextProvider>();
            // The unnamed registration is the one injected by default and is a singleton; the
            // named registrations below are transient and only used when resolved by their name.
            container.RegisterSingleton<IDbOptionsProvider, NewContextEachTimeTransactionDbAccessOptionsProvider>();
            container.RegisterType<IDbOptionsProvider, NewContextEachTimeTransactionDbAccessOptionsProvider>(
                "NewEachTimeNoTransaction");
            container.RegisterType<IDbOptionsProvider, OneContextNoTransactionDbOptionsProvider>(
                "OneContextNoTransaction");
            container.RegisterType<IDbOptionsProvider, OneContextNoTransactionDbOptionsProvider>(
                "OneContextOneTransaction");
            // The file path is read from the user context once, here, and passed to the
            // constructor of every transient SQLiteConnectionProvider created later.
            container.RegisterType<ISQLiteConnectionProvider, SQLiteConnectionProvider>(
                new InjectionConstructor(loggedUserContext.SynchronizationDatabaseFilePath));
        }
    }
}
