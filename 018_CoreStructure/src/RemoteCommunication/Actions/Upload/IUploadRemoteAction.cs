/*
 * Upload remote action exposing its id, the sent hash sum and the sent nonce bytes.
 */
using CoreStructure.RemoteCommunication.Rsync;

namespace CoreStructure.RemoteCommunication.Actions.Upload
{
    public interface IUploadRemoteAction : IRemoteAction
    {
        long Id { get; }
        string SentHashSum { get; }
        byte[] SentNonce { get; }
    }
}
