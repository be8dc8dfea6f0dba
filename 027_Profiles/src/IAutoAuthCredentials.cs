/*
 * Credentials for automatic sign-in, adding an SSO user hash and alternate values.
 */
namespace Profiles.Interfaces
{
    public interface IAutoAuthCredentials : IAuthCredentials
    {
        string SSOUserHash { get; }
        string Alt { get; set; }
        string OldAlt { get; set; }
    }
}
