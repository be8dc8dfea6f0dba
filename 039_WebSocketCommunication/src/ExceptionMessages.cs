/*
 * Text for the unauthorized case, kept alongside code 1 in ExceptionNumbers.
 */
namespace WebSocketCommunication
{
    public static class ExceptionMessages
    {
        public const string Unauthorized = "unauthorized";
    }
}
