/*
 * Error codes in "exception" events. Unauthorize leads EventsClient to rebuild its socket.
 */
namespace RemoteCommands
{
    public enum EventsErrorCode
    {
        Unauthorize = 1
    }
}
