/*
 * Delivers a message to one connection, chosen by the given id or, when no id is given, by the
 * logged-in user's id.
 */
using Helpers;
using System;
using System.Threading.Tasks;
using WebSocketCommunication.Messages;
using WebSocketCommunication.Services;

namespace WebSocketCommunication.Handlers
{
    public class SendToSingle<T> : IMessagesHandler<T>
        where T : IContentMessage
    {
        private readonly WebSocketService _webSocketService;
        private readonly ILoggedUserContext userContext;

        public SendToSingle(WebSocketService webSocketService, ILoggedUserContext userContext)
        {
            _webSocketService = webSocketService;
            this.userContext = userContext;
        }

        public async Task Handle(WebSocketMessage<T> message, long? webSocketId = null)
        {
            webSocketId ??= userContext.UserId;

            // Neither source supplied an id, so the message has no recipient and the call fails.
            if (webSocketId == null)
                throw new NullReferenceException("webSocketId is null");

            // A recipient that is not connected is skipped silently, and the task completes
            // without sending anything.
            if (_webSocketService.CheckConnection(webSocketId.Value))
                await _webSocketService.SendMessage(message, webSocketId.Value);
        }
    }
}
