/*
 * Relays progress for a file-restore operation to the connection that requested it. The service's
 * connection check gates the send, and the id is required even though the parameter defaults to
 * null.
 */
using System;
using System.Threading.Tasks;
using WebSocketCommunication.Messages;
using WebSocketCommunication.Messages.OutgoingMessages;
using WebSocketCommunication.Services;

namespace WebSocketCommunication.Handlers
{
	public class FilesRestoreHandler : IMessagesHandler<FilesRestoreProgressContent>
	{
		private readonly WebSocketService _webSocketService;

		public FilesRestoreHandler(WebSocketService webSocketService)
		{
			_webSocketService = webSocketService;
		}

		public async Task Handle(WebSocketMessage<FilesRestoreProgressContent> message, long? webSocketId = null)
		{
            // Leaving the id out, or passing null, always throws here. There is no broadcast
            // fallback.
            if (webSocketId is null)
                throw new NullReferenceException("webSocketId is null");

            // When the connection is no longer live, the message is discarded and the task
            // completes normally.
            if (_webSocketService.CheckConnection(webSocketId.Value))
            {
                await _webSocketService.SendMessage(message, webSocketId.Value);
            }
        }
	}
}
