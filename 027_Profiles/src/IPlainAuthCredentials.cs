/*
 * Credentials that carry a password, held as a character array rather than a string.
 */
namespace Profiles.Interfaces
{
    public interface IPlainAuthCredentials : IAuthCredentials
    {
        char[] Password { get; }
    }
}
