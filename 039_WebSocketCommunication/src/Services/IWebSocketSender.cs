/*
 * Contract for writing to a given socket either a typed message or an exception notice made of a
 * numeric code and text.
 */
using System.Net.WebSockets;
using System.Threading.Tasks;
using WebSocketCommunication.Messages;

namespace WebSocketCommunication.Services
{
    public interface IWebSocketSender
    {
        Task SendTextMessage<T>(WebSocketMessage<T> message, WebSocket webSocket) where T : IContentMessage;
        Task SendExceptionMessage(int exceptionContentCode, string exceprtionContentMessage, WebSocket webSocket);
    }
}
