/*
 * Authentication kinds for database connections; EnumMember gives the serialized names windows,
 * sqlServer and postgres.
 */
using System.Runtime.Serialization;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces
{
    public enum AuthenticationType
    {
        [EnumMember(Value = "windows")] WindowsNT,
        [EnumMember(Value = "sqlServer")] SqlServer,
        [EnumMember(Value = "postgres")] Postgres
    }
}
