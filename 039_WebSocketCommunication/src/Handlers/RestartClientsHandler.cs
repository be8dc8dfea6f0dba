/*
 * Broadcasts a restart-clients message through the shared service to all tracked connections. Any
 * webSocketId that is passed in is ignored.
 */
using WebSocketCommunication.Messages;
using System.Threading.Tasks;
using WebSocketCommunication.Messages.OutgoingMessages;
using WebSocketCommunication.Services;

namespace WebSocketCommunication.Handlers
{
	public class RestartClientsHandler : IMessagesHandler<RestartClientsContent>
	{
		private readonly WebSocketService _webSocketService;

		public RestartClientsHandler(WebSocketService webSocketService)
		{
			_webSocketService = webSocketService;
		}

		public async Task Handle(WebSocketMessage<RestartClientsContent> message, long? webSocketId = null)
		{
			// Because there is no per-connection check, this handler never throws over an id.
			await _webSocketService.SendMessageToAll(message);
		}
	}
}
