/*
 * Empty outgoing content used as a bare signal.
 */
namespace WebSocketCommunication.Messages.OutgoingMessages
{
    public class UpdateReadyToPerformContent : IContentMessage
    { }
}
