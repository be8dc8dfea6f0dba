/*
 * Gathers log file paths from several providers and sends them, together with a user message and
 * an application version summary, through the log sender client. SendLogs builds the path list.
 * TransferLogsFromUser and TransferWebIssueLogsFromUser build a request that asks for every
 * provider's logs and then reuse SendLogs. A provider that throws adds no paths instead of
 * stopping the send, and the two transfer methods log any failure rather than throw it.
 */
using CoreStructure.ApiContracts.ApiRequests.Logs;
using CoreStructure.HighLevelLogic.Logs;
using Communication.LogSender.BackendClient;
using Helpers;
using Helpers.Logging;
using Communication.LogSender.LogFileProviding;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LogRequest = CoreStructure.ApiContracts.ApiRequests.Logs.LogRequest;

namespace HighLevel.Managers.LogsServices
{
    public class LogService : ILogService
    {
        private readonly IApplicationLogProvider _applicationLogProvider;
        private readonly IUserLogProvider _userLogProvider;
        private readonly IClientLogProvider _clientLogProvider;
        private readonly IUpdaterLogProvider _updaterLogProvider;
        private readonly IExternalLogProvider _externalLogProvider;
        private readonly ILogSenderClient _logSenderClient;
        private readonly NLog.ILogger _logger;
        private readonly AppVersion _appVersionProvider;
        private readonly Helpers.ISystemInformation _systemInformation;

        public LogService(IApplicationLogProvider applicationLogProvider, IUserLogProvider userLogProvider, IExternalLogProvider externalLogProvider, ILogSenderClient logSenderClient, NLog.ILogger logger, AppVersion appVersionProvider, IClientLogProvider clientLogProvider, IUpdaterLogProvider updaterLogProvider, Helpers.ISystemInformation systemInformation)
        {
            _applicationLogProvider = applicationLogProvider;
            _userLogProvider = userLogProvider;
            _externalLogProvider = externalLogProvider;
            _logSenderClient = logSenderClient;
            _logger = logger;
            _appVersionProvider = appVersionProvider;
            _clientLogProvider = clientLogProvider;
            _updaterLogProvider = updaterLogProvider;
            _systemInformation = systemInformation;
        }

        public async Task SendLogs(SupportMessageRequest request, bool sendUserLogs, bool sendClientLogs)
        {
            // External paths come from the request; Union drops duplicate paths, so a file
            // returned by two providers is sent once.
            var logsToSend = LogsOrEmptyList(() => _externalLogProvider.GetLogs(request.LogPaths));

            // Application and updater logs depend on SendAgentLogs. User logs need sendUserLogs as
            // well, so sendUserLogs has no effect when SendAgentLogs is false. Client logs depend
            // only on sendClientLogs.
            if (request.SendAgentLogs)
            {
                logsToSend = logsToSend.Union(LogsOrEmptyList(() => _applicationLogProvider.GetApplicationLogs())).ToList();
                logsToSend = logsToSend.Union(LogsOrEmptyList(() => _updaterLogProvider.GetUpdaterLogs())).ToList();

                if (sendUserLogs)
                {
                    logsToSend = logsToSend.Union(LogsOrEmptyList(() => _userLogProvider.GetUserLogs())).ToList();
                }
            }

            if (sendClientLogs)
            {
                logsToSend = logsToSend.Union(LogsOrEmptyList(() => _clientLogProvider.GetClientLogs())).ToList();
            }

            var logRequest = new LogRequest(IbardLogManager.ApplicationWideLogger)
            {
                FilePaths = logsToSend,
                UserMessage = request.Message,
                Email = request.Email,
                Category = request.Category,
                ApplicationContext = GetApplicationContext()
            };

            // The send uses CancellationToken.None, so nothing here can cut it short; exceptions
            // from the client reach the caller.
            await _logSenderClient.SendMessage(logRequest, CancellationToken.None);
        }

        public async Task TransferLogsFromUser()
        {
            _logger.Info("{message}", "Starting logs transfer from user");
            try
            {
                // Remote transfer goes ahead only when the client's settings allow it; otherwise a
                // warning is logged and nothing is sent.
                var logSettings = await _logSenderClient.GetAllowRemoteLogsTransfer();
                if (!logSettings.AllowRemoteLogsTransfer)
                {
                    _logger.Warn("{message}", "Cannot transfer logs from user");
                    return;
                }
                // The message names the device ID taken from system information.
                await SendPredefinedLogs(LogCategory.Request,
                    "Logs from machine: " + _systemInformation.GetInfo().DeviceId);
            }
            catch (Exception e)
            {
                _logger.Error(e, "{message}", "Error while transferring logs from user");
            }
        }

        public async Task TransferWebIssueLogsFromUser(string message)
        {
            _logger.Info("{message}", "Starting web issue logs transfer from user");
            try
            {
                await SendPredefinedLogs(LogCategory.Issue, BuildWebIssueMessage(message));
            }
            catch (Exception e)
            {
                _logger.Error(e, "{message}", "Error while transferring web issue logs from user");
            }
        }

        /// <summary>
        /// Example: the message Crash gives Crash&lt;br&gt;Logs from machine: D. Triggered by...;
        /// an empty or whitespace message gives only the base text.
        /// </summary>
        private string BuildWebIssueMessage(string message)
        {
            var baseMessage =
                $"Logs from machine: {_systemInformation.GetInfo().DeviceId}. Triggered by clicking the \"Fix\" button.";
            return string.IsNullOrWhiteSpace(message) ? baseMessage : message + "<br>" + baseMessage;
        }

        /// <summary>
        /// Asks for every log source: no external paths, agent logs on, and user and client logs on
        /// through the flags passed to SendLogs.
        /// </summary>
        private async Task SendPredefinedLogs(LogCategory category, string message)
        {
            var supportMessageRequest = new SupportMessageRequest
            {
                Message = message,
                Category = category,
                LogPaths = new List<string>(),
                SendAgentLogs = true,
            };
            await SendLogs(supportMessageRequest, true, true);
        }

        /// <summary>
        /// Builds four lines: major, minor and revision numbers and the full version. If reading
        /// them throws, a fixed error text is used instead, so the log request still goes out.
        /// </summary>
        private string GetApplicationContext()
        {
            try
            {
                var sb = new StringBuilder();
                sb.AppendLine($"Major number: {_appVersionProvider.MajorNumber}");
                sb.AppendLine($"Minor number: {_appVersionProvider.MinorNumber}");
                sb.AppendLine($"Revision number: {_appVersionProvider.RevisionNumber}");
                sb.AppendLine("Version: " + _appVersionProvider.Version);
                return sb.ToString();
            }
            catch (Exception e)
            {
                _logger.Warn(e, "{message}", "Error retrieving application context");
                return "Error retrieving application context";
            }
        }

        /// <summary>
        /// Runs a provider call and turns any exception into a logged warning and an empty list.
        /// </summary>
        private IList<string> LogsOrEmptyList(Func<IList<string>> fct)
        {
            try
            {
                return fct();
            }
            catch (Exception e)
            {
                _logger.Warn(e);
                return new List<string>();
            }
        }
    }
}
