/*
 * A mutable user and password pair used by the credentials store.
 */
namespace CoreStructure.FunctionalSubsystems.CredentialsStore
{
    public interface Credentials
    {
        string User { get; set; }
        string Password { get; set; }
    }
}
