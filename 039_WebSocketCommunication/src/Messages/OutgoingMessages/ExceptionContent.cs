/*
 * Immutable error payload with a numeric code and message; WebSocketSender wraps it in an
 * "exception" event.
 */
namespace WebSocketCommunication.Messages.OutgoingMessages
{
    public class ExceptionContent:IContentMessage
    {
        public int Code { get; }

        public string Message { get; }

        public ExceptionContent(int code, string message)
        {
            Code = code;
            Message = message;
        }
    }
}
