/*
 * Broadcast handler that passes the message to WebSocketService.SendMessageToAll, whatever
 * recipient id it is given.
 */
using System;
using System.Threading.Tasks;
using WebSocketCommunication.Messages;
using WebSocketCommunication.Services;

namespace WebSocketCommunication.Handlers
{
    public class SendToAll<T> : IMessagesHandler<T>
        where T : IContentMessage
    {
        private readonly WebSocketService _webSocketService;

        public SendToAll(WebSocketService webSocketService)
        {
            _webSocketService = webSocketService;
        }

        /// <summary>
        /// Blocks the caller until the broadcast finishes.
        /// </summary>
        public void DispatchBlocking(WebSocketMessage<T> message, long? userId)
        {
            // Wait rethrows a failed send wrapped in an AggregateException, while awaiting Handle
            // rethrows the original exception.
            _webSocketService.SendMessageToAll(message).Wait();
        }

        public async Task Handle(WebSocketMessage<T> message, long? webSocketId = null)
        {
            // The webSocketId argument plays no part here; every recipient of SendMessageToAll
            // gets the message.
            await _webSocketService.SendMessageToAll(message);
        }
    }
}
