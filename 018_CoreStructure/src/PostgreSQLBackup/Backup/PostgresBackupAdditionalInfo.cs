/*
 * Combines the connection details of a ServerInfo with the dump settings of a Postgres config API
 * model into one object. The constructor copies each value once, so later reassignments on either
 * source are not seen here. Either argument being null fails on its first access.
 */
using ApiControllers;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;

namespace CoreStructure.PostgreSQLBackup.Backup
{
    public class PostgresBackupAdditionalInfo
    {
        public PostgresBackupScopeEnum PostgresBackupScope { get; set; }
        public PostgresBackupEncoding Encoding { get; set; }
        public PostgresBackupFormat Format { get; set; }
        public string Address { get; set; }
        public int Port { get; set; }
        public bool ForceSslConnection { get; set; }

        public PostgresBackupAdditionalInfo(ServerInfo serverInfo, PostgresConfigApiModel postgresConfigApiModel)
        {
            PostgresBackupScope = postgresConfigApiModel.PostgresBackupScope;
            Encoding = postgresConfigApiModel.Encoding;
            Format = postgresConfigApiModel.Format;
            Address = serverInfo.Address;
            Port = serverInfo.Port;
            ForceSslConnection = serverInfo.ForceSslConnection;
        }
    }
}
