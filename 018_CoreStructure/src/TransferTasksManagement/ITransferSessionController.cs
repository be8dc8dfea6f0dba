/*
 * Takes a session and a pause flag through write-only setters, reports available operations and
 * hands out an IRemoteActionSession.
 */
using CoreStructure.RemoteCommunication.Rsync;

namespace CoreStructure.TransferTasksManagement
{
    public interface ITransferSessionController
    {
        ITransferSession Session { set; }

        bool IsPaused { set; }

        IAvailableOperationsInfo GetAvailableOperations();
        IRemoteActionSession GetTransferSession();
    }
}
