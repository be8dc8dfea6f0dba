/*
 * Per-connection state shared between the receive loop and senders: the socket, the user id (0
 * until authenticated), the authenticated flag and the client's inactivity flag. Every getter and
 * setter takes one private lock. IsOpenAndAuthenticated reads the socket state and the flag under
 * a single hold of that lock, so the pair is read consistently. Equality is by reference, which
 * lets WebSocketService use each wrapper as its own dictionary key.
 */
using System.Net.WebSockets;

namespace WebSocketCommunication
{
    public class WebSocketWrapper
    {
        // Fields
        private long _webSocketId;
        private WebSocket _webSocket;
        private bool _authenticated;
        private bool _isInactive;
        private readonly object _syncLock = new();

        public long WebSocketId
        {
            get
            {
                lock (_syncLock)
                {
                    return _webSocketId;
                }
            }
            set
            {
                lock (_syncLock)
                {
                    _webSocketId = value;
                }
            }
        }

        public WebSocket WebSocket
        {
            get
            {
                lock (_syncLock)
                {
                    return _webSocket;
                }
            }
            set
            {
                lock (_syncLock)
                {
                    _webSocket = value;
                }
            }
        }

        public bool Authenticated
        {
            get
            {
                lock (_syncLock)
                {
                    return _authenticated;
                }
            }
            set
            {
                lock (_syncLock)
                {
                    _authenticated = value;
                }
            }
        }

        public bool IsInactive
        {
            get
            {
                lock (_syncLock)
                {
                    return _isInactive;
                }
            }
            set
            {
                lock (_syncLock)
                {
                    _isInactive = value;
                }
            }
        }

        public bool IsOpenAndAuthenticated()
        {
            lock (_syncLock)
            {
                // False when no socket has been set, since the null-conditional then yields null
                // rather than Open.
                return _webSocket?.State == WebSocketState.Open && _authenticated;
            }
        }
    }
}
