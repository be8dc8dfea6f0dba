/*
 * Read-only connection parameters for a database backup: login, password, server name and
 * authentication type.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup
{
     public interface IDbBackupParams
    {
        string Login { get; }
        string Password { get; }
        string ServerName { get; }
        AuthenticationType AuthenticationType { get; }
    }
}
