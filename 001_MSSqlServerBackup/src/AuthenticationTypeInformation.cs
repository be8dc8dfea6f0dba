/*
 * Enumerates authentication choices: not set, Windows, or user name with password.
 */
namespace MSSqlServerBackup
{
    public enum AuthenticationTypeInformation
    {
        NotSet,
        Windows,
        UserPass
    }
}
