/*
 * Opens the user's profile configuration file once at registration time and registers the
 * resulting object for sharing, next to a transient IProfileConfigurationService.
 */
using CoreStructure.Configuration;
using Helpers;
using NLog;
using Unity;

namespace DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions
{
    public static class ProfileConfiguration
    {
        public static void RegisterProfileConfiguration(this IUnityContainer container, ILoggedUserContext loggedUserContext, ILogger logger)
        {
            container.RegisterType<IProfileConfigurationService, ProfileConfigurationService>();

            // Opened eagerly with the given logger; if Open throws, the exception leaves this
            // registration call and the instance below is never registered.
            var wrapper = CoreStructure.Configuration.ProfileConfiguration.Open(loggedUserContext.ProfileConfigurationFilePath, logger);
            // Registered under the static type returned by Open, so that type, not an interface,
            // is what consumers must ask for, and all of them get this same object.
            container.RegisterInstance(wrapper);
        }
    }
}
