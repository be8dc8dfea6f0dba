/*
 * Thrown by PublicApiResponseValidator for any 403 reply, whatever the endpoint.
 */
namespace Communication.PublicApi.Exceptions
{
    public class EventsForbiddenException : System.Exception
    {
    }
}
