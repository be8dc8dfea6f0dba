/*
 * Names the two platforms the containers can be built for.
 */
namespace DependencyInjectionConfiguration.Enums
{
    public enum UserFacadeType
    {
        WindowsUserFacade,
        MacUserFacade
    }
}
