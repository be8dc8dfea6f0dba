/*
 * Contract for a store of transfer tokens that hands out upload tokens, invalidates them, and
 * exposes a lock object.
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
}
