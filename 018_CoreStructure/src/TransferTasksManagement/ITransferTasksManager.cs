/*
 * Queues transfer tasks and starts transfer sessions. AddToQueue returns a bool, a predicate
 * searches the download queue, GetUploadToken hands out tokens, and a list of upload tasks can be
 * executed immediately.
 */
using System;
using System.Collections.Generic;
using BaseStructures;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.RemoteCommunication;

namespace CoreStructure.TransferTasksManagement
{
    public interface ITransferTasksManager
    {
        bool ExistsInDownloadQueue(Predicate<ITransferTask> taskPredicate);
        bool AddToQueue(ITransferTask transferTask);
        ITransferTasksList TasksList { get; }
        ITransferToken GetUploadToken();
        void StartTransferSessions();

        void ExecuteTasksImmediately(List<IUploadTransferTask> transferTasks);
    }
}
