/*
 * Builds the log service with one object serving all of its log providers and the system
 * information, plus a collector that records each request instead of sending it. The first test
 * sends a support ticket while the updater's provider throws, and checks which paths go out. The
 * second checks that TransferLogsFromUser sends nothing until the server's allow flag is true.
 * After that it must send every source's logs under the Request category, with the device id in
 * the message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Communication.LogSender.BackendClient;
using Communication.LogSender.LogFileProviding;
using Communication.LogSender.Model;
using CoreStructure.ApiContracts.ApiRequests.Logs;
using Helpers;
using HighLevel.Managers.LogsServices;
using NLog;
using Xunit;

namespace Tests.Managers
{
    /// <summary>An assistance ticket goes out with the logs that the user asked for.</summary>
    public class LogServiceTests
    {
        private readonly LogSources _logs = new LogSources();
        private readonly LogCollector _collector = new LogCollector();

        public LogServiceTests()
        {
            // The application-wide logger is static, so it is set only when no earlier test has
            // set it.
            if (Helpers.Logging.IbardLogManager.ApplicationWideLogger == null)
                Helpers.Logging.IbardLogManager.SetApplicationWideLogger(LogManager.CreateNullLogger());
        }

        /// <summary>
        /// The same LogSources object fills every provider slot and the system information slot.
        /// </summary>
        private LogService NewService() => new LogService(_logs, _logs, _logs, _collector, LogManager.CreateNullLogger(), new AppVersion(), _logs, _logs, _logs);

        [Fact]
        public async Task ATicketCarriesTheAgentAndUserLogsOnce_AndASourceThatFailsOnlyLeavesItsOwnFilesOut()
        {
            // Only the updater source fails here.
            _logs.Updater = () => throw new IOException("the updater's log folder is locked");
            var ticket = new SupportMessageRequest { Message = "backup hangs", Category = LogCategory.Issue, LogPaths = new List<string> { "C:/extra.log", "C:/agent.log" }, SendAgentLogs = true };

            await NewService().SendLogs(ticket, true, false);

            var sent = Assert.Single(_collector.Sent);
            // agent.log appears once even though it is both an asked-for path and the application
            // log, and updater.log is missing because its provider threw; the asked-for paths come
            // first, then the user log.
            Assert.Equal(new[] { "C:/extra.log", "C:/agent.log", "C:/user.log" }, sent.FilePaths);
            Assert.Equal("backup hangs", sent.UserMessage);
            Assert.Equal(LogCategory.Issue, sent.Category);
        }

        [Fact]
        public async Task LogsAreTakenFromTheUsersMachineOnlyWhenTheServerAllowsIt()
        {
            await NewService().TransferLogsFromUser();
            Assert.Empty(_collector.Sent);

            // Allowed changes what GetAllowRemoteLogsTransfer returns on the shared collector.
            _collector.Allowed = true;
            await NewService().TransferLogsFromUser();

            var sent = Assert.Single(_collector.Sent);
            Assert.Equal(LogCategory.Request, sent.Category);
            // Every source contributes here, in this order, and the updater succeeds because
            // Updater keeps its default.
            Assert.Equal(new[] { "C:/agent.log", "C:/updater.log", "C:/user.log", "C:/client.log" }, sent.FilePaths);
            Assert.Contains("device-7", sent.UserMessage);
        }

        private class LogSources : IApplicationLogProvider, IUserLogProvider, IExternalLogProvider, IClientLogProvider, IUpdaterLogProvider, ISystemInformation
        {
            /// <summary>
            /// A field instead of a method, so that a test can make the updater source fail.
            /// </summary>
            public Func<IList<string>> Updater = () => new List<string> { "C:/updater.log" };
            public IList<string> GetApplicationLogs() => new List<string> { "C:/agent.log" };
            public IList<string> GetUserLogs() => new List<string> { "C:/user.log" };
            /// <summary>
            /// Returns a copy of the asked-for paths, unchanged.
            /// </summary>
            public IList<string> GetLogs(IList<string> paths) => paths.ToList();
            public IList<string> GetClientLogs() => new List<string> { "C:/client.log" };
            public IList<string> GetUpdaterLogs() => Updater();
            public GetSystemInformation.SystemInformation GetInfo() => new GetSystemInformation.SystemInformation { DeviceId = "device-7" };
        }

        private class LogCollector : ILogSenderClient
        {
            public readonly List<LogRequest> Sent = new List<LogRequest>();
            public bool Allowed;

            public Task SendMessage(LogRequest request, CancellationToken cancellationToken)
            {
                Sent.Add(request);
                return Task.FromResult(0);
            }

            public Task<AllowRemoteLogsTransferResponse> GetAllowRemoteLogsTransfer() =>
                Task.FromResult(new AllowRemoteLogsTransferResponse { AllowRemoteLogsTransfer = Allowed });
        }
    }
}
