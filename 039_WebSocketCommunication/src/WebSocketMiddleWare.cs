/*
 * Intercepts requests to /ws. A WebSocket request is accepted and wrapped with id 0,
 * unauthenticated and active. The wrapper is registered with the shared WebSocketService, and the
 * request is held inside InvokeAsync, receiving messages, until the socket leaves the Open state.
 * A non-WebSocket request to /ws gets 400, and every other path passes to the next middleware.
 */
using System;
using System.Net.WebSockets;
using System.Threading.Tasks;
using Helpers.Logging;
using Microsoft.AspNetCore.Http;
using NLog;
using WebSocketCommunication.Services;

namespace WebSocketCommunication
{
    public class WebSocketMiddleWare
    {
        private readonly RequestDelegate _next;
        private readonly WebSocketService _webSocketService;
        private Lazy<ILogger> _logger = new(() => IbardLogManager.ApplicationWideLogger);
        private readonly object _lockObject = new();

        public WebSocketMiddleWare(RequestDelegate next, WebSocketService webSocketService)
        {
            _next = next;
            _webSocketService = webSocketService;
        }

        public async Task InvokeAsync(HttpContext context)
        {
            if (context.Request.Path == "/ws")
            {
                if (context.WebSockets.IsWebSocketRequest)
                {
                    var webSocket = await context.WebSockets.AcceptWebSocketAsync();
                    var socketWrapper = new WebSocketWrapper { WebSocket = webSocket, IsInactive = false };

                    _webSocketService.AddNewConnection(socketWrapper);

                    // The await keeps this request open for the connection's whole lifetime, so
                    // one request serves one socket.
                    await KeepConnection(socketWrapper);
                }
                else
                {
                    context.Response.StatusCode = 400;
                }
            }
            else
            {
                await _next(context);
            }
        }

        private async Task KeepConnection(WebSocketWrapper socketWrapper)
        {
            // Each pass handles one received message; the loop ends once any path closes or aborts
            // the socket.
            while (socketWrapper.WebSocket.State == WebSocketState.Open)
            {
                await _webSocketService.ReceiveMessage(socketWrapper);
            }
        }
    }
}
