/*
 * Declares saving LSN values into a backup's information data, using the task configuration, the
 * execution option and a connected server. Because the method returns nothing, any result lands on
 * the data object passed in.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Models;
using Microsoft.SqlServer.Management.Smo;
using MSSqlServerBackup.Workflow.Services.Impl;

namespace MSSqlServerBackup.Services;

public interface IBackupLSNManager
{
    void SaveLSNToBackupInformationData(
        IDatabaseBackupTask taskConfiguration,
        IBackupExecutionOption backupExecutionOption,
        BackupInformationData data,
        Server server);
}
