/*
 * Incoming message with no payload, whose content type alone selects the handler.
 */
namespace WebSocketCommunication.Messages.IncomingMessages
{
    public class ClientInactivityResultContent : IContentMessage
    {
    }
}
