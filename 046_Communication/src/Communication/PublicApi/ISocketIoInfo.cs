/*
 * A settable path, URL and token for a Socket.IO connection.
 */
namespace Communication.PublicApi
{
    public interface ISocketIoInfo
    {
        string SocketIoPath { get; set; }
        string SocketIoUrl { get; set; }
        string Token { get; set; }
    }
}
