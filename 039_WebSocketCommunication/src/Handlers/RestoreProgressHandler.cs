/*
 * Delivers a restore-progress message to one connection, but only after the service confirms that
 * the connection is live. A null id is rejected with an exception before the service is consulted.
 */
using System;
using System.Threading.Tasks;
using WebSocketCommunication.Messages;
using WebSocketCommunication.Messages.OutgoingMessages;
using WebSocketCommunication.Services;

namespace WebSocketCommunication.Handlers
{
	public class RestoreProgressHandler : IMessagesHandler<RestoreProgressContent>
	{
		private readonly WebSocketService _webSocketService;

		public RestoreProgressHandler(WebSocketService webSocketService)
		{
			_webSocketService = webSocketService;
		}

		/// <summary>
		/// No default is given for webSocketId, so every call must name a target connection.
		/// </summary>
		public async Task Handle(WebSocketMessage<RestoreProgressContent> message, long? webSocketId)
		{
			if (webSocketId == null)
			{
				throw new NullReferenceException("webSocketId is null");
			}

			// If this check fails, the message is quietly dropped.
			if (_webSocketService.CheckConnection(webSocketId.Value))
			{
				await _webSocketService.SendMessage(message, webSocketId.Value);
			}
		}
	}
}
