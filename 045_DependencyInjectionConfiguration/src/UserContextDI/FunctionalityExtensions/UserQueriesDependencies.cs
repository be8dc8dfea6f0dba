/*
 * Registers UserQueriesFacade as transient under two interfaces, so each resolve through either
 * interface gets a separate instance with no shared state.
 */
using HighLevel;
using CoreStructure.HighLevel;
using DependencyInjectionConfiguration.UserContextDI;
using Unity;

namespace DependencyInjectionConfiguration.UserContextDI.FunctionalityExtensions
{
    public static class UserQueriesDependencies
    {
        public static void RegisterProfileConfiguration(
            this IUnityContainer container)
        {
            container.RegisterType<IUserQueriesFacade, UserQueriesFacade>();
            container.RegisterType<ISimplifiedUserQueriesFacade, UserQueriesFacade>();          
        }
    }
}
