/*
 * Postgres backup output formats, with explicit values from 0 to 3.
 */
namespace CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums
{
    public enum PostgresBackupFormat
    {
        Custom        = 0,
        Plain         = 1,
        Tar           = 2,
        Directory     = 3,
    }
}
