/*
 * Chooses whether a Postgres backup covers data, schema, or both.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums
{
    public enum PostgresBackupScopeEnum
    {
        DataOnly,
        SchemaOnly,
        SchemaAndData
    }
}
