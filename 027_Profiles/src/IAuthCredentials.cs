/*
 * Contract for stored account credentials; Accept hands the object to a visitor for type-specific
 * handling.
 */
namespace Profiles.Interfaces
{
    public interface IAuthCredentials
    {
        string Login { get; set; }
        string Sid { get; }
        string AccountHash { get; set; }
        long AccountId { get; set; }
        string UserSid { get; set; }
        void Accept(IAuthCredentialsVisitor visitor);
    }
}
