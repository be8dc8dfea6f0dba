/*
 * Groups the Postgres backup choices: which databases are in scope, the encoding and the output
 * format.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;

namespace CoreStructure.ApiContracts.ApiRequests.MultiDbTask
{
    public class PostgresConfigApiModel
    {
        public PostgresBackupScopeEnum PostgresBackupScope { get; set; }
        public PostgresBackupEncoding Encoding { get; set; }
        public PostgresBackupFormat Format { get; set; }
    }
}
