using CoreStructure.RemoteCommunication.Rsync;

namespace CoreStructure.RemoteCommunication.Actions.Synchronize
{
    /// <summary>
    /// Contract for a remote action that reports the detailed status of a backup in progress.
    /// </summary>
    public interface ISSNActRemoteAction : IRemoteAction
    {
    }
}
