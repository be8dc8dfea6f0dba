/*
 * Keeps one shared set of socket wrappers and runs each connection through receiving,
 * authenticating, inactivity tracking, sending and closing. The middleware adds a wrapper and
 * calls ReceiveMessage in a loop. Unauthenticated text other than inactivity or maintainer
 * messages goes to WebSocketAuthenticateService, and every text message then updates the wrapper's
 * inactivity flag. Sends address one connection by id or all of them, and a socket that is not
 * open, times out or throws during a send leaves the set.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Helpers.Logging;
using NLog;
using WebSocketCommunication.Messages;
using WebSocketCommunication.Messages.OutgoingMessages;

namespace WebSocketCommunication.Services
{
    public class WebSocketService
    {
        // fields
        private readonly ConcurrentDictionary<WebSocketWrapper, byte> _sockets = new();
        private readonly WebSocketAuthenticateService _authService;
        private readonly IWebSocketSender _webSocketSender;
        private readonly MessagesReceiverHelper _clientReceiverHelper;
        private readonly ILogger _logger;
        /// <summary>
        /// A send still pending after this many seconds counts as a dead socket and is closed.
        /// </summary>
        private const int SendTimeoutSeconds = 30;

        // events
        public event EventHandler<bool> AllClientsInactivityDetected;
        // event helpers
        protected virtual void OnAllClientsInactivityDetected(bool allClientsInactive)
        {
            AllClientsInactivityDetected?.Invoke(this, allClientsInactive);
        }
        public bool AnySubscribers()
        {
            return AllClientsInactivityDetected != null;
        }

        public WebSocketService(IWebSocketSender webSocketSender, WebSocketAuthenticateService authService,
            MessagesReceiverHelper clientReceiverHelper)
        {
            _logger = IbardLogManager.ApplicationWideLogger;
            _webSocketSender = webSocketSender;
            _authService = authService;
            _clientReceiverHelper = clientReceiverHelper;
        }

        /// <summary>
        /// The dictionary is used as a concurrent set whose byte values go unused; keys compare by
        /// reference, so adding the same wrapper twice keeps one entry.
        /// </summary>
        public void AddNewConnection(WebSocketWrapper webSocketWrapper)
        {
            _sockets.TryAdd(webSocketWrapper, 0);
            _logger.Info("{message}{id}", "Added new ws connection", webSocketWrapper.WebSocketId);
        }

        /// <summary>
        /// Logs only when this call removed the wrapper, so a second removal stays silent.
        /// </summary>
        public void RemoveConnection(WebSocketWrapper webSocketWrapper)
        {
            if (_sockets.TryRemove(webSocketWrapper, out _))
            {
                LogConnectionStatus("Removed ws connection", webSocketWrapper.WebSocketId);
            }
        }

        /// <summary>
        /// Returns the first match of a linear scan; unauthenticated wrappers all hold 0 and one
        /// user's connections share that user's id, so which duplicate is found is not fixed.
        /// </summary>
        private bool TryGetSocketByWebSocketId(long webSocketId, out WebSocketWrapper webSocketWrapper)
        {
            webSocketWrapper =
                _sockets.Keys.FirstOrDefault(x => x.WebSocketId == webSocketId);
            return webSocketWrapper != null;
        }

        /// <summary>
        /// True only if a wrapper with the id exists and its socket is Open.
        /// </summary>
        public bool CheckConnection(long webSocketId)
        {
            return TryGetSocketByWebSocketId(webSocketId, out var wwebSocketWrapper)
                   && wwebSocketWrapper?.WebSocket?.State == WebSocketState.Open;
        }

        /// <summary>
        /// Raises true only when at least one open authenticated client exists and every one of
        /// them reports inactive, and never raises false. Example: with two such clients, the event
        /// fires only once the second one also reports inactive.
        /// </summary>
        private void CheckAllClientsInactivity()
        {
            var activeClients = _sockets.Keys.Where(x => x.IsOpenAndAuthenticated()).ToList();

            if (activeClients.Any() && activeClients.All(x => x.IsInactive)) OnAllClientsInactivityDetected(true);
        }


        /// <summary>
        /// Handles one receive per call, and the middleware loop repeats it while the socket is
        /// open. Binary frames match neither branch and are ignored.
        /// </summary>
        public async Task ReceiveMessage(WebSocketWrapper webSocketWrapper)
        {
            var buffer = new byte[4096];
            WebSocketReceiveResult result;

            try
            {
                result = await webSocketWrapper.WebSocket
                    .ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
            }
            catch (IOException e)
            {
                // Only IOException is handled here; the wrapper leaves the set and nothing is
                // read.
                _logger.Error(e);
                RemoveConnection(webSocketWrapper);  
                return;
            }
            

            if (result.MessageType == WebSocketMessageType.Text)
            {
                // Decodes just the bytes this one receive returned, at most the buffer's 4096.
                var message = Encoding.UTF8.GetString(buffer, 0, result.Count);

                // if someone sends malicious message that is not a valid message to be deserialized, we end connection
                if (!_authService.IsAuthenticated(webSocketWrapper))
                {
                    // Inactivity and maintainer messages pass without authenticating; any other
                    // text is taken as the authorize attempt, and a rejected attempt closes the
                    // socket.
                    if (!_clientReceiverHelper.IsInactivityClientMessage(message) &&
                        !_clientReceiverHelper.IsMaintainerMessage(message))
                    {
                        await _authService.Authenticate(webSocketWrapper, message);
                        // Monitoring is requested only when something listens for
                        // AllClientsInactivityDetected.
                        if (AnySubscribers())
                        {
                            var messageContent = new MonitoringInactivityContent();
                            var messageToSend =
                                new WebSocketMessage<MonitoringInactivityContent>("startMonitoring",
                                    messageContent);
                            // Sent to this connection itself, not looked up by the user id that
                            // other connections of the same user share.
                            await this.SendMessage(messageToSend, webSocketWrapper.WebSocketId, webSocketWrapper);
                        }
                    }
                    
                }

                // A socket closed by a rejected authentication is dropped here, before the
                // inactivity update.
                if (webSocketWrapper.WebSocket.State == WebSocketState.Closed)
                {
                    RemoveConnection(webSocketWrapper);
                    return;
                }

                // Runs for every remaining text message, the authorize message included, followed
                // by the all-inactive check.
                _clientReceiverHelper.GetInactivityClientMessage(message, webSocketWrapper);
                CheckAllClientsInactivity();
                if (_logger.IsTraceEnabled)
                {
                    _logger.Info("{message} {socketsNumber}","Number of web socket connections",_sockets?.Count);
                }
            }
            else if (result.MessageType == WebSocketMessageType.Close)
            {
                await CloseConnection(webSocketWrapper,WebSocketCloseStatus.NormalClosure);
            }
        }

        private async Task CloseConnection(WebSocketWrapper webSocketWrapper, WebSocketCloseStatus status)
        {
            try
            {
                // Removal comes first so the wrapper leaves the set even if the close handshake
                // throws, in which case Dispose is skipped.
                RemoveConnection(webSocketWrapper);
                await webSocketWrapper.WebSocket.CloseAsync(status, string.Empty, CancellationToken.None);
                webSocketWrapper.WebSocket.Dispose();
            }
            catch (WebSocketException e)
            {
                //When user treminates the whole proces while app is still sending   
                _logger.Info("{message}","WebSocket aborted state exception during closing it");
            }
        }

        public async Task SendMessage<T>(WebSocketMessage<T> message, long webSocketId) where T : IContentMessage
        {
            // Because the recipient is found by id, only one connection with that id receives the
            // message.
            await SendMessage(message, webSocketId, null);
        }

        private async Task SendMessage<T>(WebSocketMessage<T> message, long webSocketId, WebSocketWrapper target) where T : IContentMessage
        {
            try
            {
                var wrapper = target;
                // A given target skips the lookup; with neither a target nor a match, nothing is
                // sent.
                if (wrapper != null || TryGetSocketByWebSocketId(webSocketId, out wrapper))
                {
                    // Any state other than Open closes and removes the socket instead of sending
                    // to it.
                    if (wrapper.WebSocket.State != WebSocketState.Open)
                    {
                        _logger.Warn("{message}{id}{state}", "Socket is not open, closing it", webSocketId, wrapper.WebSocket.State);
                        await CloseConnection(wrapper, WebSocketCloseStatus.NormalClosure);
                        return;
                    }
                    var sendTask  = _webSocketSender.SendTextMessage(message, wrapper.WebSocket);
                    var timeoutTask = Task.Delay(TimeSpan.FromSeconds(SendTimeoutSeconds));
                    // Example: a send still pending at 30 seconds loses the race to the delay, so
                    // the socket is closed.
                    var completed = await Task.WhenAny(sendTask, timeoutTask);
                    if (completed == timeoutTask)
                    {
                        _logger.Warn("{message}{id}{timeout}s", "SendTextMessage timed out, closing socket", webSocketId, SendTimeoutSeconds);
                        await CloseConnection(wrapper, WebSocketCloseStatus.NormalClosure);
                        return;
                    }
                    // Awaiting again raises the exception of a send that failed before the timeout
                    // into the catch below.
                    await sendTask;
                }
            }
            catch (Exception e)
            {
                _logger.Error(e,"{message}{id}", "Error sending message to socket, removing it", webSocketId);
                // Removes the given target, or else the first wrapper found by the id.
                if (target != null) RemoveConnection(target);
                else if (TryGetSocketByWebSocketId(webSocketId, out var wrapper)) RemoveConnection(wrapper);
            }
        }

        /// <summary>
        /// Sends over a snapshot so connections added or removed meanwhile do not disturb the loop.
        /// Unauthenticated connections all share id 0, and id 0 gets one send only.
        /// </summary>
        public async Task SendMessageToAll<T>(WebSocketMessage<T> message) where T : IContentMessage
        {
            // Where runs lazily, so its filter sees sentToAnonymous change inside the loop.
            // Example: ids 5, 0, 0, 7 send to 5, the first 0 and 7. Each wrapper is passed as the
            // target, so every connection of one user receives the message.
            var copy = _sockets.Keys.ToList();
            var sentToAnonymous = false;
            foreach (var w in copy.Where(w => w.WebSocketId != 0 || !sentToAnonymous))
            {
                await this.SendMessage(message, w.WebSocketId, w);
                if (w.WebSocketId == 0) sentToAnonymous = true;
            }
        }

        private void LogConnectionStatus(string message, long webSocketId)
        {
            int authorizedClients = 0, openedConnection = 0;
            int totalConnections = _sockets.Count;
            foreach (var socket in _sockets.Keys)
            {
                if (socket.Authenticated) authorizedClients++;
                if (socket.WebSocket.State == WebSocketState.Open) openedConnection++;
            }

            _logger.Info("{message}{id}{totalConnections}{authenticatedConnections}{openConnections}",
                message,
                webSocketId,
                totalConnections,
                authorizedClients,
                openedConnection);
        }
    }
}
