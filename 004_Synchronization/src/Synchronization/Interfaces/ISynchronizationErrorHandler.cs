/*
 * Declares one handler for an exception raised while synchronizing a local path, given the monitor
 * and transfer group involved.
 */
using System;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;

namespace Synchronization.Interfaces;

public interface ISynchronizationErrorHandler
{
    void HandleSynchronizationException(IFileBackupStateMonitor monitor, ITransferGroup transferGroup,
        IBardLocalPath localPath, Exception exception);
}
