/*
 * Empty payload for the "authorized" event sent once a socket's token is accepted.
 */
namespace WebSocketCommunication.Messages.OutgoingMessages
{
    public class AuthorizedContent:IContentMessage
    {
    }
}
