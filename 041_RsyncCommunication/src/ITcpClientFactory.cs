/*
 * Declares a delegate returning an RSyncEndPoint and a contract for creating TCP clients by
 * address and port.
 */
using System.Net.Sockets;

namespace RsyncCommunication
{
    public delegate RSyncEndPoint IPEndPointCreator();

    public interface ITcpClientFactory
    {
        TcpClient CreateTcpClient(string destAddress, int destPort);
    }
}
