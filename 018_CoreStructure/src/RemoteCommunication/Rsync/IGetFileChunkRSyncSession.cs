/*
 * Reads a remote file piecewise by long offset and uint chunk size, with FileSize giving the
 * total.
 */
namespace CoreStructure.RemoteCommunication.Rsync
{
    public interface IGetFileChunkRSyncSession : INetworkSession
    {
        uint TransferId { get; }
        long FileSize { get; }

        void StartTransfer();
        byte[] GetFileChunk(long offset, uint chunkSize);
        void EndTransfer();
    }
}
