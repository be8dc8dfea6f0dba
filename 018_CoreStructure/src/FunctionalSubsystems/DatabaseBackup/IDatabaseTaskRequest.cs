/*
 * Request fields for a database backup task: database and server names, login and password, a
 * schedule tag, encryption and compression flags, two backup limits and the authentication type.
 * Encryption here is a bool.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup
{
    public interface IDatabaseTaskRequest
    {
        string DatabaseName { get; set; }
        string ServerName { get; set; }
        string Login { get; set; }
        string Password { get; set; }
        string ScheduleTag { get; set; }
        bool Encryption { get; set; }
        bool Compression { get; set; }
        uint MaxIncrementalBackups { get; set; }
        uint MaxBackupsOnServer { get; set; }
        AuthenticationType AuthenticationType { get; set; }
    }
}
