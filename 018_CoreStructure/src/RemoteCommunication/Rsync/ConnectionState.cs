/*
 * Connection phases that IRemoteActionSession reports; NotStarted is zero, so it is the default.
 */
namespace CoreStructure.RemoteCommunication.Rsync
{
    public enum ConnectionState
    {
        NotStarted,
        Connected,
        Disconnected
    }
}
