/*
 * Maps a task's LoginAuthorization text to an authentication kind: null, empty or whitespace gives
 * NotSet, exactly "0" gives Windows, and any other value gives UserPass.
 */
using SynchDb.Models;

namespace MSSqlServerBackup
{
    /// <summary>
    /// Adds convenient methods to database model classes.
    /// </summary>
    public static class DatabaseModelExtensions
    {
        public static AuthenticationTypeInformation GetAuthenticationType(this BackupTasks task)
        {
            if (string.IsNullOrWhiteSpace(task.LoginAuthorization))
            {
                return AuthenticationTypeInformation.NotSet;
            }

            return task.LoginAuthorization == "0" ? AuthenticationTypeInformation.Windows : AuthenticationTypeInformation.UserPass;
        }
    }
}
