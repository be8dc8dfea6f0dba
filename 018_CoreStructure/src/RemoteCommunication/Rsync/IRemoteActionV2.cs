/*
 * Action that runs itself when given an IRemoteActionSessionV2 to work through.
 */
namespace CoreStructure.RemoteCommunication.Rsync
{
    public interface IRemoteActionV2
    {
        void Execute(IRemoteActionSessionV2 session);
    }
}
