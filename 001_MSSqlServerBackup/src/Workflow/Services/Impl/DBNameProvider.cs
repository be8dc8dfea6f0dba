/*
 * Implements IDBNameProvider with a lookup that ignores the backup data and always returns null.
 */
using CoreStructure.MultiDatabaseBackup.Models;
using GarraNia.Paths;
using MSSqlServerBackup.Workflow.Services.Interfaces;

namespace MSSqlServerBackup.Workflow.Services.Impl;

public class DBNameProvider : IDBNameProvider
{
    public IBardVisualRemotePath GetDatabaseRemotePath(BackupInformationData backupData)
    {
        return null;
    }
}
