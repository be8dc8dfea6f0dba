/*
 * Sends one temporary log file through DirectLogSending to the address CloudStandIn serves, then
 * reads back what that server recorded to check the file's contents and the session cookie it
 * arrived with.
 */
using System;
using System.IO;
using System.Net.Http;
using Communication.LogSending;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.Auth
{
    /// <summary>Log files sent to the log collector (the cloud's stand-in) with the session cookie.</summary>
    public class LogSendingTests
    {
        [Fact]
        public void SendLogs_PostsEachFileWithTheSessionCookie()
        {
            var log = Path.GetTempFileName();
            File.WriteAllText(log, "line of the application log");
            using (var standIn = new CloudStandIn())
            {
                // The expected cookie is CookieKey=SessionId, here ib24session=session-1.
                var param = new LogSender.LogSenderParam { CookieKey = "ib24session", SessionId = "session-1", LogCollectorAddress = new Uri(standIn.Address) };

                new DirectLogSending(NLog.LogManager.CreateNullLogger()).SendLogs("", "", param, new[] { log }).Wait();

                // The recorded posts come back as a JSON array; exactly one entry is expected,
                // with a cookie field and a files object holding one property whose value is the
                // file's text.
                var received = (JArray)JToken.Parse(new HttpClient().GetStringAsync(standIn.Address + "/public/logs").Result);
                var sent = Assert.Single(received);
                Assert.Equal("ib24session=session-1", (string)sent["cookie"]);
                Assert.Equal("line of the application log", (string)Assert.Single(((JObject)sent["files"]).Properties()).Value);
            }
            File.Delete(log);
        }
    }
}
