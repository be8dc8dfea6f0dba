/*
 * Contract for routing a typed message to its handler, optionally addressed to one user id.
 */
using System.Threading.Tasks;
using WebSocketCommunication.Messages;

namespace WebSocketCommunication.Dispatchers
{
    public interface IMessageDispatcher
    {
        Task Dispatch<T>(WebSocketMessage<T> message, long? userId = null) where T : IContentMessage;
    }
}
