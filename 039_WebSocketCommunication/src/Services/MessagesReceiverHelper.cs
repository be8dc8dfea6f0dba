/*
 * Parses incoming client text as a WebSocketMessage and reads only its Event name. Two checks
 * classify a message as an inactivity report or a connection-maintainer ping and turn any parse
 * failure into false. The third method applies a report to the connection's inactivity flag.
 */
using System;
using Newtonsoft.Json;
using WebSocketCommunication.Messages;
using WebSocketCommunication.Messages.IncomingMessages;

namespace WebSocketCommunication.Services
{
    public class MessagesReceiverHelper
    {
        private readonly object _lockObj = new();

        public void  GetInactivityClientMessage(string message, WebSocketWrapper socketWrapper)
        {
            // The lock serializes flag updates made through this helper instance, and
            // WebSocketService holds a single instance.
            lock (_lockObj)
            {
                var messageContent =
                    JsonConvert.DeserializeObject<WebSocketMessage<ClientInactivityResultContent>>(message);

                // Matching here is exact and case-sensitive; any event other than active or
                // inactive leaves the flag unchanged.
                if (messageContent.Event.Equals("active")) socketWrapper.IsInactive = false;
                if (messageContent.Event.Equals("inactive")) socketWrapper.IsInactive = true;
            }
        }

        public bool IsInactivityClientMessage(string message)
        {
            try
            {
                var messageContent =
                    JsonConvert.DeserializeObject<WebSocketMessage<ClientInactivityResultContent>>(message);

                // Compared case-insensitively; a message that deserializes to null throws on Event
                // and ends as false.
                if (messageContent.Event.ToLowerInvariant() != "inactive") return false;
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        public bool IsMaintainerMessage(string message)
        {
            try
            {
                var messageContent =
                    JsonConvert.DeserializeObject<WebSocketMessage<ClientInactivityResultContent>>(message);

                if (messageContent.Event.ToLowerInvariant() != "connectionMaintainer".ToLowerInvariant()) return false;
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }
    }
}
