/*
 * Registers the updater client's parts in a Unity container: the schedule and transfer
 * aggregators, every inactivity source class in this assembly, a singleton director over those
 * sources, the update consumer singleton, its monitor and the invoker. Several constructor
 * arguments are resolved right away during registration, so each dependency must be registered
 * before the line that uses it.
 */
using System.Linq;
using System.Reflection;
using InactivityTracker.Implementations;
using InactivityTracker.Interfaces;
using Unity;
using Unity.Extension;
using Unity.Injection;
using UpdateConsumer;
using IbardLogManager = Helpers.Logging.IbardLogManager;

namespace UpdaterClient.DIContainer
{
    public static class UnityRegistration
    {
        public static void RegisterUpdaterClientComponents(this IUnityContainer container, string addressName, bool autoUpdate)
        {
            IbardLogManager.ApplicationWideLogger.Info("{message} {autoUpdate}", "Registering updater client components", autoUpdate);

            container.RegisterType<UsersScheduleAggregator>();
            container.RegisterType<PendingTransfersAggregator>();
            // Adding the extension runs its Initialize at once, which registers the inactivity
            // sources. It must come before the ResolveAll below, or the director would get an
            // empty list.
            container.AddNewExtension<UpdateSourceContainerExtension>();

            // The source list is resolved now and fixed into the constructor, so sources
            // registered later never reach the director.
            container.RegisterSingleton<IInactivitySourcesDirector, InactivitySourcesDirector>(new InjectionConstructor(container.ResolveAll<IInactivitySource>().ToList()));

            container.RegisterType<RestarterManager>();
            // The version URL is plain concatenation, so addressName needs its trailing separator:
            // "api/" yields "api/client-versions/version-info".
            container.RegisterSingleton<UpdateConsumer.UpdateConsumer>(new InjectionConstructor(addressName + "client-versions/version-info",
                autoUpdate, "IBARDService", container.Resolve<RestarterManager>(), "Dalnerix IBARD", 
                container.Resolve<IInactivitySourcesDirector>(), container.Resolve<NLog.ILogger>()));

            container.RegisterSingleton<UpdateMonitor>();
            // Resolving the monitor here creates it now, so it subscribes to the consumer's events
            // before any update cycle runs.
            container.Resolve<UpdateMonitor>();
            container.RegisterType<IUpdateInvoker, UpdateInvoker>();
        }
    }

    internal class UpdateSourceContainerExtension : UnityContainerExtension
    {
        protected override void Initialize()
        {
            var interfaceInactivitySourceType = typeof(IInactivitySource);

            var currentAssembly = typeof(UpdateSourceContainerExtension).Assembly;
            var implementations = currentAssembly.GetTypes().Where(x =>
                x.IsClass && interfaceInactivitySourceType.IsAssignableFrom(x));

            foreach (var concreteType in implementations)
            {
                // Each source is registered under its type name, so the singletons exist side by
                // side as named registrations instead of replacing one another.
                Container.RegisterSingleton(interfaceInactivitySourceType, concreteType, concreteType.Name);
            }
        }
    }
}
