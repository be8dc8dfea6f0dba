/*
 * Remote action that also exposes a file hash as a string.
 */
using CoreStructure.RemoteCommunication.Rsync;

namespace CoreStructure.RemoteCommunication.Actions.Synchronize
{
    public interface IGetFileChecksumAction : IRemoteAction
    {
        string FileHash { get; }
    }
}
