/*
 * Records LSN values from a finished backup file into its BackupInformationData, choosing the
 * steps by backup type. A full backup starts a new chain and clears the later LSNs. A differential
 * is checked against the task's stored checkpoint, then adds its own checkpoint. A log backup adds
 * its last LSN. The task's stored LSNs are carried forward, and the task's differential counter
 * can also be changed.
 */
using System;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Models;
using Microsoft.SqlServer.Management.Smo;
using MSSqlServerBackup.Exceptions;

namespace MSSqlServerBackup.Services;

public class BackupLSNManager : IBackupLSNManager
{
    private readonly ILSNProvider _lsnProvider;

    public BackupLSNManager(ILSNProvider lsnProvider)
    {
        _lsnProvider = lsnProvider;
    }

    public void SaveLSNToBackupInformationData(IDatabaseBackupTask taskConfiguration, IBackupExecutionOption backupExecutionOption, BackupInformationData data, Server server)
    {
        switch (backupExecutionOption.BackupType)
        {
            case DBBackupType.Full:
                HandleFullBackup(taskConfiguration, backupExecutionOption, data, server);
                break;
            case DBBackupType.Differential:
                HandleDifferentialBackup(taskConfiguration, backupExecutionOption, data, server);
                break;
            case DBBackupType.TransactionLog:
                HandleTransactionLogBackup(taskConfiguration, data, server);
                break;
            default:
                // Any backup type other than the three handled here is rejected before any field
                // changes.
                throw new InvalidOperationException("Unsupported backup type.");
        }
    }

    private void HandleFullBackup(IDatabaseBackupTask taskConfiguration, IBackupExecutionOption backupExecutionOption, BackupInformationData data, Server server)
    {
        data.LastCheckpointLsn = _lsnProvider.GetCheckpointLsn(data.PathToFile, server);
        if (backupExecutionOption.ChangeIncrementalBackupCounterSinceLastFull)
        {
            // The counter restarts at 1 rather than 0 after a full backup.
            taskConfiguration.IncrementalBackupsAmountSinceLastFull = 1;
        }
        // These are cleared because a new full backup makes differential and log LSNs from the
        // older chain meaningless.
        data.CheckpointLsnForDifferentialBackup = null;
        data.LastLsnForTransactionLogBackup = null;
    }

    private void HandleDifferentialBackup(IDatabaseBackupTask taskConfiguration, IBackupExecutionOption backupExecutionOption, BackupInformationData data, Server server)
    {
        // This check runs first, so a differential that fails it leaves the record's LSNs and the
        // task's counter untouched.
        ValidateLastLSNCheckpoint(taskConfiguration, data, server);
        data.LastCheckpointLsn = taskConfiguration.LastCheckpointLSN;
        if (backupExecutionOption.ChangeIncrementalBackupCounterSinceLastFull)
        {
            taskConfiguration.IncrementalBackupsAmountSinceLastFull++;
        }
        // The checkpoint LSN read from the differential file is kept separately, while
        // LastCheckpointLsn stays that of the base full backup.
        data.CheckpointLsnForDifferentialBackup = _lsnProvider.GetCheckpointLsn(data.PathToFile, server);
        data.LastLsnForTransactionLogBackup = taskConfiguration.LastLsnForTransactionLogBackup;
    }

    private void ValidateLastLSNCheckpoint(IDatabaseBackupTask taskConfiguration, BackupInformationData data, Server server)
    {
        var databaseBackupLSN = _lsnProvider.GetDatabaseBackupLsn(data.PathToFile, server);

        if (IsLastLSNCheckpointMismatch(taskConfiguration, databaseBackupLSN))
        {
            throw new DifferentialBackupFailedException("Differential backup does not match Full Backup");
        }
    }

    private static bool IsLastLSNCheckpointMismatch(IDatabaseBackupTask taskConfiguration, decimal databaseBackupLSN)
    {
        // Convert.ToDecimal turns a null into 0, so a task with no stored checkpoint mismatches
        // any non-zero database backup LSN read from the file.
        return Convert.ToDecimal(taskConfiguration.LastCheckpointLSN) != databaseBackupLSN;
    }

    private void HandleTransactionLogBackup(IDatabaseBackupTask taskConfiguration, BackupInformationData data, Server server)
    {
        // Only the log position is new; both checkpoint values are copied from the task so the
        // record carries the whole chain.
        data.LastLsnForTransactionLogBackup = _lsnProvider.GetLastLsn(data.PathToFile, server);
        data.LastCheckpointLsn = taskConfiguration.LastCheckpointLSN;
        data.CheckpointLsnForDifferentialBackup = taskConfiguration.CheckpointLsnForDifferentialBackup;
    }
}
