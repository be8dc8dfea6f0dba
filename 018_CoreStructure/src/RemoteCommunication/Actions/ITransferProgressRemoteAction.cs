using CoreStructure.RemoteCommunication.Rsync;

namespace CoreStructure.RemoteCommunication.Actions
{
    /// <summary>
    /// Contract for a remote action that reports a backup's transfer progress, or asks for the
    /// reporting interval.
    /// </summary>
    public interface ITransferProgressRemoteAction : IRemoteAction
    {
    }
}
