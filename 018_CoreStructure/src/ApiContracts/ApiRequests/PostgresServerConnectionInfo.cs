/*
 * Plain PostgreSQL connection settings exposed through IServerConnectionInfo. There is no
 * validation here, and DatabaseRestoreDefinition.Validate does not inspect this object.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;

namespace CoreStructure.ApiContracts.ApiRequests
{
    public class PostgresServerConnectionInfo : IServerConnectionInfo
    {
        public string Address { get; set; }
        public AuthenticationType AuthenticationType { get; set; }
        public int Port { get; set; }
        public bool ForceSslConnection { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
    }
}
