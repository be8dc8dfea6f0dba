/*
 * Registers the execution-time logger and the providers for the user, application, client, updater
 * and external logs, each as a transient type created afresh on every resolve.
 */
using Helpers;
using Unity;
using Communication.LogSender.LogFileProviding;

namespace DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions
{
    public static class LogProviders
    {
        /// <summary>
        /// Takes no user context, since none of these registrations needs a path or other per-user
        /// value.
        /// </summary>
        public static void RegisterLogProviders(this IUnityContainer container) {
            container.RegisterType<IMethodExecutionTimeLogger, MethodExecutionTimeLogger>();
            container.RegisterType<IUserLogProvider, UserLogProvider>();
            container.RegisterType<IApplicationLogProvider, ApplicationLogProvider>();
            container.RegisterType<IClientLogProvider, ClientLogProvider>();
            container.RegisterType<IUpdaterLogProvider, UpdaterLogProvider>();
            container.RegisterType<IExternalLogProvider, ExternalLogProvider>();
        }
    } }
