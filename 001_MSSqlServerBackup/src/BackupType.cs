/*
 * Names the backup kinds with explicit values: Full is 1 and Differential is 5.
 */
namespace MSSqlServerBackup;

#pragma warning disable CS8981
#pragma warning disable CS1591
internal enum BackupType
{
    Full = 1,
    Differential = 5,
}
