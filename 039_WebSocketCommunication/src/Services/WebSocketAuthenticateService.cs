/*
 * Runs the authentication handshake for a socket. Authenticate checks that the message is an
 * authorize event and exchanges its token for a user facade. It then stamps the wrapper with the
 * user id and the authenticated flag and replies with an "authorized" event. Any other message,
 * and any exception along the way, ends in InitiateShutDown, which sends an Unauthorized exception
 * message and then closes the socket.
 */
using System;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using AuthServices.Services.Interfaces;
using Helpers.Logging;
using Newtonsoft.Json;
using NLog;
using WebSocketCommunication.Messages;
using WebSocketCommunication.Messages.IncomingMessages;
using WebSocketCommunication.Messages.OutgoingMessages;

namespace WebSocketCommunication.Services
{
    public class WebSocketAuthenticateService
    {
        private readonly IServiceAdministrator _serviceAdministrator;
        private readonly IWebSocketSender _webSocketSender;
        private readonly ILogger _logger = IbardLogManager.ApplicationWideLogger;

        public WebSocketAuthenticateService(IServiceAdministrator serviceAdministrator, IWebSocketSender webSocketSender)
        {
            _serviceAdministrator = serviceAdministrator;
            _webSocketSender = webSocketSender;
        }

        public async Task Authenticate(WebSocketWrapper webSocketWrapper, string message)
        {
            try
            {
                if (IsAuthRequest(message, out var authMessage))
                {
                    // The logged user's id becomes the socket id, so every connection
                    // authenticated with that user's token shares one id.
                    var userFacade = _serviceAdministrator.GetUserFacadeForGivenToken( authMessage.Content.Token);
                    webSocketWrapper.WebSocketId = userFacade.LoggedUserContext.UserId;
                    webSocketWrapper.Authenticated = true;
                    await ConfirmAuthentication(webSocketWrapper);
                }
                else
                {
                    await InitiateShutDown(webSocketWrapper.WebSocket);
                }
            }
            catch (Exception e)
            {
                _logger.Error(e);
                await InitiateShutDown(webSocketWrapper.WebSocket);
            }
        }

        public bool IsAuthRequest(string message, out WebSocketMessage<AuthorizeContent> authMessage)
        {
            try
            {
                // A JSON payload with another event returns false with authMessage still filled;
                // only a parse failure sets it to null.
                authMessage = JsonConvert.DeserializeObject<WebSocketMessage<AuthorizeContent>>(message);

                if (authMessage.Event.ToLowerInvariant() != "authorize") return false;
                return true;
            }
            catch (Exception e)
            {
                _logger.Error(e);
                authMessage = null;
                return false;
            }
        }

        /// <summary>
        /// Reflects the flag set at the end of a successful Authenticate.
        /// </summary>
        public bool IsAuthenticated(WebSocketWrapper webSocketWrapper)
        {
            return webSocketWrapper.Authenticated;
        }

        public async Task InitiateShutDown(WebSocket webSocket)
        {
            // The exception event has to go out while the socket is still open, since CloseAsync
            // follows.
            await _webSocketSender.SendExceptionMessage(ExceptionNumbers.Unauthorized, ExceptionMessages.Unauthorized, webSocket);
            await webSocket.CloseAsync(WebSocketCloseStatus.Empty, string.Empty, CancellationToken.None);
        }

        public async Task ConfirmAuthentication(WebSocketWrapper webSocketWrapper)
        {
            var authorizedMessage = new WebSocketMessage<AuthorizedContent>("authorized", new AuthorizedContent());

            await _webSocketSender.SendTextMessage(authorizedMessage, webSocketWrapper.WebSocket);
        }
    }
}
