/*
 * Broadcasts a monitoring-inactivity message to every connection the service tracks. The
 * webSocketId parameter is accepted to satisfy the handler interface but is never read.
 */
using WebSocketCommunication.Messages;
using System.Threading.Tasks;
using WebSocketCommunication.Messages.OutgoingMessages;
using WebSocketCommunication.Services;

namespace WebSocketCommunication.Handlers
{
	public class MonitoringInactivityHandler : IMessagesHandler<MonitoringInactivityContent>
	{
		private readonly WebSocketService _webSocketService;

		public MonitoringInactivityHandler(WebSocketService webSocketService)
		{
			_webSocketService = webSocketService;
		}

		public async Task Handle(WebSocketMessage<MonitoringInactivityContent> message, long? webSocketId = null)
		{
			// Delivery to each client depends entirely on SendMessageToAll, since no connection
			// check happens here.
			await _webSocketService.SendMessageToAll(message);
		}
	}
}
