/*
 * Contract for delivering one message, where the optional id selects a single recipient if the
 * handler supports it.
 */
using System.Threading.Tasks;
using WebSocketCommunication.Messages;

namespace WebSocketCommunication.Handlers
{
    public interface IMessagesHandler<T>
        where T : IContentMessage
    {
        Task Handle(WebSocketMessage<T> message, long? webSocketId = null);
    }
}
