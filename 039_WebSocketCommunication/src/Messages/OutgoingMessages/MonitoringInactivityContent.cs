/*
 * Empty payload for the startMonitoring event, paired with the SendToAll handler.
 */
namespace WebSocketCommunication.Messages.OutgoingMessages
{
    public class MonitoringInactivityContent:IContentMessage
    {
    }
}
