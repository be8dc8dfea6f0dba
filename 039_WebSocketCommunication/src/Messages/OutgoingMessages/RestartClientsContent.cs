/*
 * Empty payload that the container pairs with the SendToAll handler.
 */
namespace WebSocketCommunication.Messages.OutgoingMessages
{
    public class RestartClientsContent : IContentMessage
    {
    }
}
