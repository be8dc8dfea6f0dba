/*
 * Registers directory and Windows token services in Unity.
 */
using System.Security.Principal;
using HighLevel.Managers.SystemServices;
using CoreStructure.SystemManagers;
using CoreStructure.WindowsServices;
using DependencyInjectionConfiguration.UserContextDI;
using Unity;

namespace DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions
{
    public static class SystemDependencies
    {
        public static void RegisterSystemServices(this IUnityContainer container)
        {
            // Transient: a new instance on each resolve.
            container.RegisterType<IDirectoriesService, DirectoriesService>();
            // Singleton: all consumers share one token service.
            container.RegisterSingleton<IWindowsTokensService, WindowsTokensService>();
        }
    }
}
