/*
 * Incoming authorization request carrying the client's token, which is read-only after
 * construction.
 */
namespace WebSocketCommunication.Messages.IncomingMessages
{
    public class AuthorizeContent : IContentMessage
    {
        public string Token { get; }

        public AuthorizeContent(string token)
        {
            Token = token;
        }
    }
}
