/*
 * Envelope pairing an event name with a payload, which the constraint limits to IContentMessage
 * types.
 */
using Newtonsoft.Json;

namespace WebSocketCommunication.Messages
{
    public class WebSocketMessage<T> where T : IContentMessage
    {
        public string Event { get; set; }

        public T Content { get; set; }

        public WebSocketMessage(string eventName, T content)
        {
            Event = eventName;
            Content = content;
        }
    }
}
