/*
 * Exercises the API's /ws web socket end to end. A client first sends an "authorize" event
 * carrying a token from SignIn and waits for the "authorized" reply. A message dispatched through
 * the IMessageDispatcher resolved from that user's facade container must then reach the socket.
 * One test opens two clients for one user to see a dispatch reach both, and one speaks raw frames
 * over TCP to read the reply to an unknown token. Connect, Send and Receive block on the async
 * socket calls, so each step finishes before the next starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using CoreStructure.RestoreServices.Enums;
using Unity;
using WebSocketCommunication.Dispatchers;
using WebSocketCommunication.Messages;
using WebSocketCommunication.Messages.OutgoingMessages;
using Xunit;
using StepEnum = RestoreServices.Enums.StepEnum;

namespace Tests.Api
{
    /// <summary>
    /// A client opens the web socket of the API's pipeline, signs it in with its API token,
    /// and is sent the status that the user's services dispatch.
    /// </summary>
    public class JobStatusSocketTests
    {
        [Fact]
        public void SocketSignedInWithTheUsersToken_ReceivesThatUsersDispatchedStatus()
        {
            using (var api = new ApiHost(new Dictionary<string, object>()))
            using (var socket = Connect(api))
            {
                var token = api.SignIn(ApiHost.RightAlt);
                Send(socket, "{\"event\":\"authorize\",\"content\":{\"token\":\"" + token + "\"}}");
                // Taking the authorized reply off the socket first means the next Receive can only
                // return what is dispatched afterwards.
                Assert.Contains("\"authorized\"", Receive(socket));

                // The dispatcher comes from the container of the facade this token maps to, so the
                // status is sent on behalf of that user.
                var dispatcher = api.Administrator.GetUserFacadeForGivenToken(token).Container.Resolve<IMessageDispatcher>();
                var restoreGuid = Guid.NewGuid();
                dispatcher.Dispatch(new WebSocketMessage<RestoreProgressContent>("restoreProgress",
                    new RestoreProgressContent(restoreGuid, StepEnum.FullBackupFileRestore, 40, "sales", MessageType.Progress))).Wait();

                var status = Receive(socket);
                Assert.Contains("restoreProgress", status);
                Assert.Contains(restoreGuid.ToString(), status);
                Assert.Contains("40", status);
            }
        }

        [Fact]
        public void AUserWithTwoOpenClients_ReceivesABroadcastOnEachOfThem()
        {
            using (var api = new ApiHost(new Dictionary<string, object>()))
            using (var first = Connect(api))
            using (var second = Connect(api))
            {
                var token = api.SignIn(ApiHost.RightAlt);
                // Both sockets are signed in with the same token, so they belong to one user.
                foreach (var socket in new[] { first, second })
                {
                    Send(socket, "{\"event\":\"authorize\",\"content\":{\"token\":\"" + token + "\"}}");
                    Assert.Contains("\"authorized\"", Receive(socket));
                }

                var dispatcher = api.Administrator.GetUserFacadeForGivenToken(token).Container.Resolve<IMessageDispatcher>();
                // Wait blocks until the dispatch task completes before either client reads.
                dispatcher.Dispatch(new WebSocketMessage<RestartClientsContent>("restartClients", new RestartClientsContent())).Wait();

                Assert.Contains("restartClients", Receive(first));
                Assert.Contains("restartClients", Receive(second));
            }
        }

        /// <summary>
        /// Read at the frame level: the server closes with the "no status" code, which .NET's
        /// client socket refuses before handing on the message that precedes it.
        /// </summary>
        [Fact]
        public void SocketWithAnUnknownToken_IsToldUnauthorizedAndClosed()
        {
            using (var api = new ApiHost(new Dictionary<string, object>()))
            using (var tcp = new TcpClient("127.0.0.1", api.Client.BaseAddress.Port))
            {
                var stream = tcp.GetStream();
                // A handshake written by hand with a fixed key; the test checks only the status
                // line of the reply, not the accept header.
                var handshake = Encoding.ASCII.GetBytes("GET /ws HTTP/1.1\r\nHost: 127.0.0.1\r\nUpgrade: websocket\r\nConnection: Upgrade\r\n" +
                    "Sec-WebSocket-Key: dGhlIHNhbXBsZSBub25jZQ==\r\nSec-WebSocket-Version: 13\r\n\r\n");
                stream.Write(handshake, 0, handshake.Length);
                var text = Encoding.UTF8.GetBytes("{\"event\":\"authorize\",\"content\":{\"token\":\"no-such-token\"}}");
                // Two header bytes for opcode and length, then four mask-key bytes left as the
                // array was created, then the payload copied in at offset 6.
                var frame = new byte[6 + text.Length];
                frame[0] = 0x81; // a final text frame
                // The length fits in the low seven bits only when the text is shorter than 126
                // bytes, which holds for this short authorize message.
                frame[1] = (byte)(0x80 | text.Length); // masked with a zero key
                Array.Copy(text, 0, frame, 6, text.Length);
                stream.Write(frame, 0, frame.Length);

                var received = new List<byte>();
                var buffer = new byte[4096];
                // A read that waits more than 20 seconds throws, so a server that never closes
                // fails the test instead of hanging it.
                stream.ReadTimeout = 20000;
                // Bytes are gathered over several reads, because the handshake reply and the
                // frames can arrive split or merged across reads.
                while (received.IndexOf(0x88) < 0) // until the close frame
                    received.AddRange(buffer.Take(stream.Read(buffer, 0, buffer.Length)));

                var frames = Encoding.UTF8.GetString(received.ToArray());
                Assert.Contains("101 Switching Protocols", frames);
                Assert.Contains("\"message\": \"unauthorized\"", frames);
                // The unauthorized text must sit before the first close-opcode byte, which shows
                // the message frame was sent ahead of the close.
                Assert.True(frames.IndexOf("unauthorized", StringComparison.Ordinal) < received.IndexOf(0x88));
            }
        }

        /// <summary>
        /// Opens a ws URI on the same host and port as the HTTP client and blocks until the upgrade
        /// is done.
        /// </summary>
        private static ClientWebSocket Connect(ApiHost api)
        {
            var socket = new ClientWebSocket();
            socket.ConnectAsync(new Uri("ws://" + api.Client.BaseAddress.Authority + "/ws"), CancellationToken.None).Wait();
            return socket;
        }

        /// <summary>
        /// Each call sends one complete text message, with the end-of-message flag set.
        /// </summary>
        private static void Send(ClientWebSocket socket, string text) =>
            socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(text)), WebSocketMessageType.Text, true, CancellationToken.None).Wait();

        /// <summary>
        /// Returns only what a single ReceiveAsync delivers, at most 8192 bytes. The 20-second
        /// token cancels the receive, so a message that never comes fails the test rather than
        /// blocking it.
        /// </summary>
        private static string Receive(ClientWebSocket socket)
        {
            var buffer = new byte[8192];
            using (var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(20)))
            {
                var result = socket.ReceiveAsync(new ArraySegment<byte>(buffer), timeout.Token).Result;
                return Encoding.UTF8.GetString(buffer, 0, result.Count);
            }
        }
    }
}
