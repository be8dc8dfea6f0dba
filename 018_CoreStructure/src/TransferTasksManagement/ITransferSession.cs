/*
 * Controls and watches a transfer session: pause, resume and stop, with the availability of each
 * from GetAvailableOperations. It also exposes the current task, statistics that
 * ResetTransferSessionStatistics resets, tasks left, an idle flag and a TasksAdded event.
 */
using System;
using CoreStructure.RemoteCommunication;

namespace CoreStructure.TransferTasksManagement
{
    public interface ITransferSession
    {
        bool IsConnectionAlive { get; }
        bool IsPaused { get; }
        void Pause();
        void Resume();
        void Stop();
        void ResetTransferSessionStatistics();
        IAvailableOperationsInfo GetAvailableOperations();

        ITransferTask CurrentTaskInfo { get; }
        TransferSessionStatistics CurrentStatistics { get; }

        int TaskLeft { get; }
        bool Idle { get; }

        event EventHandler<TransferTasksAddedEventArgs> TasksAdded;
    }
}
