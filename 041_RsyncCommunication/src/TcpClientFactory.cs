/*
 * Opens a plain TcpClient directly to the given host and port; the TcpClient constructor connects
 * at once.
 */
using System.Net.Sockets;

namespace RsyncCommunication {
    public class TcpClientFactory : ITcpClientFactory {
        public TcpClient CreateTcpClient(string destAddress, int destPort) {
            return NoProxyConnection(destAddress, destPort);
        }

        TcpClient NoProxyConnection(string destAddress, int destPort) {
            return new TcpClient(destAddress, destPort);
        }
    }
}
