/*
 * Creates the ServiceAdministrator for a platform from an already filled main container. The three
 * auth-related services are resolved from that container up front and passed in. Alongside them
 * goes a delegate that produces the user facade from a container supplied later.
 */
using AuthServices.Services;
using AuthServices.Services.Interfaces;
using AuthServices.UserFacadeInterfaces;
using DependencyInjectionConfiguration.Enums;
using DependencyInjectionConfiguration.UserContextDI;
using System;
using Unity;

namespace DependencyInjectionConfiguration.OutOfContextDI
{
    public static class ServiceAdministratorFactory
    {
        public static ServiceAdministrator Create(UserFacadeType facadeType, IUnityContainer container)
        {
            // These resolves depend on MainContainer.RegisterDependencies having run first. All
            // three services are singletons there, so the administrator shares the same instances
            // as every other consumer of the main container.
            IAuthorizationService authorizationService = container.Resolve<IAuthorizationService>();
            ITokenService tokenService = container.Resolve<ITokenService>();
            IAuthorizedUsersService authorizedUsersService = container.Resolve<IAuthorizedUsersService>();

            switch (facadeType)
            {
                case UserFacadeType.WindowsUserFacade:
                    return new ServiceAdministrator(
                        c =>
                        {
                            // Registering c as its own IUnityContainer makes any WindowsUserFacade
                            // dependency that asks for IUnityContainer receive this container c.
                            c.RegisterInstance<IUnityContainer>(c);
                            // singletons / hierarchical lifetime, will be resolved from parent container
                            // or create an instance if this is the first one and other dependent objects request it then.
                            // See more at: https://github.com/unitycontainer/unity/blob/master/Source/Unity.Container/HierarchicalLifetimeManager.cs
                            return c.Resolve<WindowsUserFacade>();
                        },
                        container,
                        authorizationService,
                        tokenService,
                        authorizedUsersService);
                case UserFacadeType.MacUserFacade:
                default:
                    throw new ArgumentException(nameof(facadeType));
            }
        }
    }
}
