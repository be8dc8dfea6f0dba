/*
 * Parses a client's JSON inactivity report and records the reported state on that client's socket
 * wrapper. Calls on one receiver instance are serialized by a private lock.
 */
using Newtonsoft.Json;
using System;
using WebSocketCommunication.Messages;
using WebSocketCommunication.Messages.IncomingMessages;

namespace WebSocketCommunication.Services
{
	public class InactivityClientReceiver
	{
		private readonly object _lockObj = new object();

		public void GetInactivityClientMessage(string message, WebSocketWrapper socketWrapper)
		{
			lock (_lockObj)
			{
				var inactivityMessage = JsonConvert.DeserializeObject<WebSocketMessage<ClientInactivityResultContent>>(message);
				// Only the exact, case-sensitive events "active" and "inactive" change the flag.
				// Any other event leaves IsInactive as it was.
				if (inactivityMessage.Event.Equals("active"))
				{
					socketWrapper.IsInactive = false;
				}
				if (inactivityMessage.Event.Equals("inactive"))
				{
					socketWrapper.IsInactive = true;
				}
			}
		}
	}
}
