/*
 * Shape of the payload of an "exception" event: error code, message and Uuid.
 */
namespace RemoteCommands
{
    public class ErrorEvents
    {
        public EventsErrorCode Code { get; set; }
        public string Message { get; set; }
        public string Uuid { get; set; }
    }
}
