/*
 * Forwards a backup-details message to one WebSocket connection, but only while the service
 * reports that connection as live. A missing connection id throws instead of falling back to a
 * broadcast.
 */
using System;
using System.Threading.Tasks;
using WebSocketCommunication.Messages;
using WebSocketCommunication.Messages.OutgoingMessages;
using WebSocketCommunication.Services;

namespace WebSocketCommunication.Handlers
{
	public class BackupDetailsHandler : IMessagesHandler<BackupDetailsContent>
	{
		readonly WebSocketService _webSocketService;

		public BackupDetailsHandler(WebSocketService webSocketService)
		{
			_webSocketService = webSocketService;
		}

		public async Task Handle(WebSocketMessage<BackupDetailsContent> message, long? webSocketId = null)
		{
			// The null default lets callers omit the id, but omitting it always ends in this
			// exception.
			if (webSocketId == null)
			{
				throw new NullReferenceException("webSocketId is null");
			}
			// When the check fails, the message is dropped and the caller sees no error.
			if (_webSocketService.CheckConnection(webSocketId.Value))
			{
				await _webSocketService.SendMessage(message, webSocketId.Value);
			}
		}
	}
}
