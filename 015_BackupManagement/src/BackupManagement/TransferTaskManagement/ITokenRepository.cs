/*
 * Issues upload tokens, invalidates them in bulk and exposes a lock object; also declares transfer
 * stop modes.
 */
using CoreStructure.TransferTasksManagement;

namespace BackupManagement.TransferTaskManagement
{
    public interface ITokenRepository
    {
        void InvalidateTokens();

        object Locker { get; }
        ITransferToken GetUploadToken();
    }

    public enum TransferTaskStopMethod
    {
        Stop,
        Hibernate
    }
}
