/*
 * Sends a backup-progress message to the single connection named by the id, after confirming
 * through the shared service that the connection is still live.
 */
using System;
using System.Threading.Tasks;
using WebSocketCommunication.Messages;
using WebSocketCommunication.Messages.OutgoingMessages;
using WebSocketCommunication.Services;

namespace WebSocketCommunication.Handlers
{
	public class BackupProgressHandler : IMessagesHandler<BackupProgressContent>
	{
		readonly WebSocketService _webSocketService;

		public BackupProgressHandler(WebSocketService webSocketService)
		{
			_webSocketService = webSocketService;
		}

		public async Task Handle(WebSocketMessage<BackupProgressContent> message, long? webSocketId)
		{
			// Here the id has no default, so callers must pass it, yet a null value still throws.
			if (webSocketId == null)
			{
				throw new NullReferenceException("webSocketId is null");
			}
			// A failed connection check drops the update silently rather than raising an error.
			if (_webSocketService.CheckConnection(webSocketId.Value))
			{
				await _webSocketService.SendMessage(message, webSocketId.Value);
			}
		}
	}
}
