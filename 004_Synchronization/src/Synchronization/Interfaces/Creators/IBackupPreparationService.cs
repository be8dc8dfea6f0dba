/*
 * Declares the steps used to back up one synchronization root. They are: preparing the backup
 * environment asynchronously for a backup id, with optional verification; building diff records
 * with upload tasks from a root node; creating the root's transfer group, with its preparing
 * handle returned through an out parameter; and processing the resulting diffs against that group
 * and a file state monitor. Whether cancellation was requested is checked separately against a
 * state monitor.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TransferTasksManagement;
using GarraNia.Models;
using Synchronization.ObserversCommon.Models;

namespace Synchronization.Interfaces.Creators;

public interface IBackupPreparationService
{
    Task PrepareBackupEnvironment(bool requireBackupVerification, Guid backupId,
        SynchronizationRootWithUploadTasks synchronizationRootWithUploadTask);

    bool IsCancellationRequested(IFileBackupStateMonitor monitor);

    BackupDiffsWithUploadTasks CreateBackupDiffsWithUploadTasks(BaseStructures.ISynchronizationRoot rootNode);

    void ProcessBackupResults(List<BackupDiffs> backupDiffs, SynchronizationRootWithUploadTasks synchronizationRootWithUploadTask,
        BackupDiffsWithUploadTasks backupDiffsWithUploadTasks, ITransferGroup transferGroup,
        CoreStructure.FileStateMonitor monitor);

    ITransferGroup InitializeTransferGroupForRoot(CoreStructure.FileStateMonitor monitor,
        SynchronizationRootWithUploadTasks synchronizationRootWithUploadTask, out ITransferGroupPreparingHandle preparingHandle);
}
