using CoreStructure.MultiDatabaseBackup.Models;
using GarraNia.Paths;
using MSSqlServerBackup.Workflow.Services.Interfaces;

namespace MSSqlServerBackup.Workflow.Services.Impl;

public class DBNameProvider : IDBNameProvider
{
    /// <summary>
    /// Always returns null.
    /// </summary>
    public CymeVelVisualRemotePath GetDatabaseRemotePath(BackupInformationData backupData)
    {
        return null;
    }
}
