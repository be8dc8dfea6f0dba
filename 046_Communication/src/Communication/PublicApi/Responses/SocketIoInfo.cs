/*
 * Token plus Socket.IO URL and path, returned by PublicApiClient.GetToken.
 */
namespace Communication.PublicApi.Responses
{
    public class SocketIoInfo : ISocketIoInfo
    {
        public string Token { get; set; }
        public string SocketIoUrl { get; set; }
        public string SocketIoPath { get; set; }
    }
}
