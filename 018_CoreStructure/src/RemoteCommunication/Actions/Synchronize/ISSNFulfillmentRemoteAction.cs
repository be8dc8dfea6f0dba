using CoreStructure.RemoteCommunication.Rsync;

namespace CoreStructure.RemoteCommunication.Actions.Synchronize
{
    /// <summary>
    /// Contract for a remote action that reports a finished backup with its transfer log summary.
    /// </summary>
    public interface ISSNFulfillmentRemoteAction : IRemoteAction
    {
    }
}
