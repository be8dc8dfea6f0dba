/*
 * Adds a fire-and-forget dispatch that queues the message and returns before any handler runs.
 */
using WebSocketCommunication.Messages;

namespace WebSocketCommunication.Dispatchers
{
    public interface INonBlockindMessageDispatcher : IMessageDispatcher
    {
        void DispatchNonBlocking<T>(WebSocketMessage<T> message, long? userId = null) where T : IContentMessage;
    }
}
