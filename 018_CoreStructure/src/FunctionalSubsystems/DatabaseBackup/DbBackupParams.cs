/*
 * Holds an immutable set of database connection parameters: login, password, server name and
 * authentication type.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup
{
    public class DbBackupParams : IDbBackupParams
    {
        public string Login { get;}
        public string Password { get; }
        public string ServerName { get; }
        public AuthenticationType AuthenticationType { get; }

        public DbBackupParams(string login, string password, string serverName, AuthenticationType authenticationType)
        {
            Login = login;
            Password = password;
            ServerName = serverName;
            AuthenticationType = authenticationType;
        }
    }
}
