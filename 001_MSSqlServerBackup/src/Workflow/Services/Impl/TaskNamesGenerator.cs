/*
 * Builds a process name by joining a fixed prefix and the backup's remote id with "--". For
 * example, id 42 gives the prefix followed by "--42".
 */
using MSSqlServerBackup.Workflow.Services.Interfaces;

namespace MSSqlServerBackup.Workflow.Services.Impl;

public class TaskNamesGenerator : ITaskNameGenerator
{
    private const string databaseBackupPrefix = "FFF2A68A-1E10-4DF5-B941-F44126A3F0C5";

    public string GetDatabaseBackupProcessName(long backupRemoteId)
    {
        return $"{databaseBackupPrefix}--{backupRemoteId}";
    }
}
