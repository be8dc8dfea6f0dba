/*
 * Declares control of running file backups addressed by remote root node ids: pause or resume,
 * cancel with a reason, and mark tasks paused by default.
 */
using System.Collections.Generic;
using CoreStructure.NetworkBackupErrorLimiter;
using CoreStructure.TransferTasksManagement;

namespace Synchronization.Interfaces;

public interface IFileBackupControlManager
{
    void PauseOrResumeTransfer(List<long> remoteRootNodeIds, bool pause);
    void SetTransferTasksAsPaused(List<ITransferTask> tasks, bool pause = true);
    void CancelTransfer(List<long> remoteRootNodeIds, long monitorId, CancelBackupReason cancelBackupReason);
}
