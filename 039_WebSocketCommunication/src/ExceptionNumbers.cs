/*
 * Numeric code for the unauthorized case, kept alongside the text in ExceptionMessages.
 */
namespace WebSocketCommunication
{
    public static class ExceptionNumbers
    {
        public const int Unauthorized = 1;
    }
}
