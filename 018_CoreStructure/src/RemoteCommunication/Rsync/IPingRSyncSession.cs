/*
 * Network session with one added query: whether the RSync server is alive.
 */
namespace CoreStructure.RemoteCommunication.Rsync
{
    public interface IPingRSyncSession : INetworkSession
    {
        bool IsRSyncServerAlive();
    }
}
