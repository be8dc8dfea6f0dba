/*
 * Runs the events client against two local servers. An HttpListener hands out an events token and
 * a socket address, and a raw TcpListener speaks just enough WebSocket, Engine.IO and Socket.IO
 * framing to accept one connection. After the client sends its authorize event, the socket side
 * pushes two runBackupTasks commands and a backupAllNow. The test then waits until the faked task
 * controller has seen both RunAllTasks and RunBackupTasks. Every text frame the client sends is
 * queued for the assertions and for the failure message.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Communication.PublicApi;
using CoreStructure.HighLevelLogic.Logs;
using CoreStructure.ProtocolndependentControllers;
using CoreStructure.ProtocolndependentControllers.Models;
using CoreStructure.Serialization;
using CoreStructure.TaskScheduler;
using InactivityTracker.Interfaces;
using NLog;
using RemoteCommands;
using Tests.Sync;
using WebSocketCommunication.Dispatchers;
using Xunit;

namespace Tests.Managers
{
    /// <summary>
    /// The agent signs in to the events server with its token and runs the commands that the
    /// cloud sends over the socket.
    /// </summary>
    [Collection("installation folder")]
    public class EventsClientTests : IDisposable
    {
        /// <summary>
        /// Two directories above the test binaries; the version file goes here, and the xUnit
        /// collection keeps other tests that use this folder from running at the same time.
        /// </summary>
        private readonly string _installation = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
        private readonly HttpListener _api = new HttpListener();
        /// <summary>
        /// Port 0 lets the system choose a free port, which is read from LocalEndpoint after Start.
        /// </summary>
        private readonly TcpListener _events = new TcpListener(IPAddress.Loopback, 0);
        private readonly ConcurrentQueue<string> _received = new ConcurrentQueue<string>();

        /// <summary>
        /// Creates version.config with version 1.0.0 before each test; Dispose deletes it so the
        /// installation folder is left as it was found.
        /// </summary>
        public EventsClientTests() => Versions.VersionConfig.Create("1.0.0", Path.Combine(_installation, "version.config"));

        public void Dispose()
        {
            File.Delete(Path.Combine(_installation, "version.config"));
            _api.Close();
            _events.Stop();
        }

        [Fact]
        public async Task TheClientAuthorizesWithItsToken_RunsTheBackupCommands_AndRefusesABackupTypeThatMayNotBeAskedRemotely()
        {
            _events.Start();
            var eventsAddress = $"http://127.0.0.1:{((IPEndPoint)_events.LocalEndpoint).Port}";
            var apiAddress = Addressing.Listen(_api);
            // ServeApi ends when Dispose closes its listener; ServeEvents handles a single
            // connection and ends when that socket closes.
            _ = Task.Run(() => ServeApi(eventsAddress));
            _ = Task.Run(ServeEvents);
            // Each completion source captures the arguments of the first matching call;
            // TrySetResult ignores any later ones.
            var ran = new TaskCompletionSource<DBBackupOptions>();
            var ranSpecified = new TaskCompletionSource<object[]>();
            var tasks = new Fake<IRunTasksController>((method, args) =>
            {
                if (method == "RunAllTasks")
                    ran.TrySetResult((DBBackupOptions)args[0]);
                if (method == "RunBackupTasks")
                    ranSpecified.TrySetResult(args);
                // Both run methods return a completed task with a null result.
                return Task.FromResult<MSSqlServerBackup.ITasksRunResults>(null);
            });
            var restarter = new UpdateConsumer.RestarterManager(LogManager.CreateNullLogger());
            var updates = new UpdateConsumer.UpdateConsumer("http://127.0.0.1:9/", false, "agent", restarter, "agent-tests",
                new Fake<IInactivitySourcesDirector>().Object, LogManager.CreateNullLogger());
            var client = new EventsClient(new PublicApiClient(new Addressing(apiAddress), new Session(), new Clients(), LogManager.CreateNullLogger()),
                restarter, new Fake<IMessageDispatcher>().Object, LogManager.CreateNullLogger(), updates, tasks.Object,
                new SerializationConfig(), new Fake<ILogService>().Object, new UserContextDouble());

            await client.Connect();

            // Waits at most 20 seconds for both calls; on timeout the message lists every frame
            // received and every controller call, which shows where the exchange stopped.
            var both = Task.WhenAll(ran.Task, ranSpecified.Task);
            Assert.True(await Task.WhenAny(both, Task.Delay(TimeSpan.FromSeconds(20))) == both, "the commands did not run; received: " + string.Join(" | ", _received) + "; calls: " + string.Join(", ", tasks.Calls.Select(c => c.Method)));
            Assert.Equal(DBBackupOptions.DBBackupType.Full, ran.Task.Result.Type);
            // Of the two runBackupTasks commands, only task-b's (backupType 2) reaches the
            // controller, mapped to Differential; task-a's type is refused, and Assert.Single
            // confirms there was no second call.
            Assert.Equal(new List<string> { "task-b" }, ((AllTaskIds)ranSpecified.Task.Result[0]).TaskIds);
            Assert.Equal(DBBackupOptions.DBBackupType.Differential, ((DBBackupOptions)ranSpecified.Task.Result[1]).Type);
            Assert.Single(tasks.CallsOf("RunBackupTasks"));
            // The authorize event must carry the token that the API handed out.
            Assert.Contains(_received, message => message.StartsWith("42[\"authorize\"") && message.Contains("events-token"));
            client.Close();
        }

        /// <summary>The public API's token and device-state calls.</summary>
        private async Task ServeApi(string eventsAddress)
        {
            while (_api.IsListening)
            {
                HttpListenerContext context;
                // GetContextAsync throws once the listener is closed, which ends the loop.
                try { context = await _api.GetContextAsync(); }
                catch (Exception) { return; }
                // Only the token request gets a real answer, pointing the client at the TCP
                // listener and the /socket.io path; every other call gets an empty JSON object.
                var body = context.Request.Url.AbsolutePath.EndsWith("events-tokens/create")
                    ? $"{{\"token\":\"events-token\",\"socketIoUrl\":\"{eventsAddress}\",\"socketIoPath\":\"/socket.io\"}}"
                    : "{}";
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// The events server's side of one socket: the WebSocket handshake, the Engine.IO open packet,
        /// the Socket.IO connect answer, and a backup command once the client has authorized.
        /// </summary>
        private async Task ServeEvents()
        {
            using (var connection = await _events.AcceptTcpClientAsync())
            using (var stream = connection.GetStream())
            {
                var request = new StringBuilder();
                // Reads the upgrade request one byte at a time until the blank line, so nothing
                // after the headers is consumed.
                while (!request.ToString().EndsWith("\r\n\r\n"))
                    request.Append((char)stream.ReadByte());
                var key = request.ToString().Split('\n').First(line => line.StartsWith("Sec-WebSocket-Key", StringComparison.OrdinalIgnoreCase)).Split(':')[1].Trim();
                // The accept value is the Base64 SHA-1 of the client's key joined with the fixed
                // GUID that the WebSocket standard defines; the client checks it before treating
                // the socket as open.
                var accept = Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
                Write(stream, Encoding.ASCII.GetBytes($"HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: {accept}\r\n\r\n"));
                // Engine.IO packet type 0 opens the session, and the empty upgrades list keeps the
                // client on this socket.
                Send(stream, "0{\"sid\":\"engine\",\"upgrades\":[],\"pingInterval\":25000,\"pingTimeout\":20000}");
                string message;
                while ((message = Receive(stream)) != null)
                {
                    _received.Enqueue(message);
                    // 40 is the Socket.IO connect request, answered with a connect packet that
                    // carries a socket id; 42 prefixes an event, which here is the client's
                    // authorize.
                    if (message.StartsWith("40"))
                        Send(stream, "40{\"sid\":\"socket\"}");
                    else if (message.StartsWith("42[\"authorize\""))
                    {
                        // The commands go out only after authorization and in this order; the test
                        // expects the first one to be refused.
                        Send(stream, "42[\"runBackupTasks\",{\"taskIds\":[\"task-a\"],\"backupType\":8}]");
                        Send(stream, "42[\"runBackupTasks\",{\"taskIds\":[\"task-b\"],\"backupType\":2}]");
                        Send(stream, "42[\"backupAllNow\"]");
                    }
                }
            }
        }

        private static void Write(Stream stream, byte[] bytes) => stream.Write(bytes, 0, bytes.Length);

        /// <summary>
        /// Server frames are sent unmasked as a single text frame whose first byte is 0x81. A
        /// payload under 126 bytes puts its length in the second byte; a longer one uses the marker
        /// 126 followed by a two-byte big-endian length, so 300 becomes 126, 1, 44.
        /// </summary>
        private static void Send(Stream stream, string text)
        {
            var payload = Encoding.UTF8.GetBytes(text);
            var header = payload.Length < 126
                ? new byte[] { 0x81, (byte)payload.Length }
                : new byte[] { 0x81, 126, (byte)(payload.Length >> 8), (byte)payload.Length };
            Write(stream, header.Concat(payload).ToArray());
        }

        /// <summary>
        /// Reads one client frame and returns its payload as UTF-8 text.
        /// </summary>
        private static string Receive(Stream stream)
        {
            var head = ReadExactly(stream, 2);
            // Returns null at end of stream or on a close frame (opcode 8), which ends the read
            // loop in ServeEvents.
            if (head == null || (head[0] & 0x0F) == 8)
                return null;
            // The low seven bits hold the length, or 126 or 127 to say that a two- or eight-byte
            // big-endian length follows; for example, the bytes 1, 44 fold to 1*256+44 = 300.
            long length = head[1] & 0x7F;
            if (length == 126)
                length = ReadExactly(stream, 2).Aggregate(0L, (total, b) => total * 256 + b);
            else if (length == 127)
                length = ReadExactly(stream, 8).Aggregate(0L, (total, b) => total * 256 + b);
            // Client frames carry a four-byte mask when bit 0x80 is set, and each payload byte is
            // XORed with mask[i % 4]; an unmasked frame is read as it came.
            var mask = (head[1] & 0x80) != 0 ? ReadExactly(stream, 4) : new byte[4];
            var payload = ReadExactly(stream, (int)length);
            for (var i = 0; i < payload.Length; i++)
                payload[i] ^= mask[i % 4];
            return Encoding.UTF8.GetString(payload);
        }

        /// <summary>
        /// Loops because Read may return fewer bytes than asked for; a closed stream or an
        /// IOException yields null instead of a partial buffer.
        /// </summary>
        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (var read = 0; read < count;)
            {
                int got;
                try { got = stream.Read(buffer, read, count - read); }
                catch (IOException) { return null; }
                if (got == 0)
                    return null;
                read += got;
            }
            return buffer;
        }
    }
}
