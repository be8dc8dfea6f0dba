/*
 * Declares the contract for running multi-database backup tasks. A task is started with its start
 * info, backup and database options, and a state monitor keyed by Guid and long. A running task
 * takes control actions by its local id. Runners can be created, and the manager is told a task
 * has finished either through its runner or through its task model.
 */
using Communication.BackupTasks;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;
using CoreStructure.TaskScheduler;

using System;
using System.Threading.Tasks;

using SynchDb.DomainReposities.BackupOccurences;
using ApiControllers;
using SynchDb.DomainReposities.DatabaseBackup;




namespace CoreStructure.MultiTaskTransferInformation.Interface
{
    public interface IMultiDatabaseBackupRunManager
    {
        Task StartMultiTask(
            SynchDb.Models.MultiDbTask task,
            StartBackupTaskInfo startInfo,
            DBBackupOptions options,
            IDbAccessOptions dbOptions,
            IMultiItemStateMonitor<Guid, long, ITransferInfo> stateMonitor);

         void TaskControlAction(long multiTaskLocalId, TaskControlAction action);

        void InformMultiDbTaskFinished(IMultiDbTaskRunner multiDbTaskRunner);

        IMultiDbTaskRunner CreateNewMultiDbTaskRunner(SynchDb.Models.MultiDbTask multiDbTask, IMultiItemStateMonitor<Guid, long, ITransferInfo> stateMonitor);
        void InformMultiDbTaskFinished(SynchDb.Models.MultiDbTask multiDbTask);
    }
}
