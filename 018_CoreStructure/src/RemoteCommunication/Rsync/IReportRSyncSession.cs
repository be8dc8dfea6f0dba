/*
 * Session that performs an action without authentication, given a product code string.
 */
namespace CoreStructure.RemoteCommunication.Rsync
{
    public interface IReportRSyncSession : INetworkSession
    {
        void PerformActionWithoutAuthentication(IRemoteAction remoteAction, string productCode);
    }
}
