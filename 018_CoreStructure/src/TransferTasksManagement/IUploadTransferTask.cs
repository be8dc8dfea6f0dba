/*
 * Upload transfer task that adds its transfer type, remote file description, transfer group and a
 * nullable remote file id.
 */
using CoreStructure.RemoteCommunication;

namespace CoreStructure.TransferTasksManagement
{
    public interface IUploadTransferTask : ITransferTask
    {
        TransferType TransferType { get; }
        RemoteFileDescription RemoteFileDescription { get; }
        ITransferGroup TransferGroup { get; }
        long? RemoteFileId { get; }
    }
}
