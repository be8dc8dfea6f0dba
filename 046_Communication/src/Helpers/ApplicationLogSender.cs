/*
 * Sends the application's own log files to the configured collector without a user session. Use
 * this when no user is signed in or when only application logs are needed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Communication.LogSending;
using NLog;

namespace Helpers
{
  public class ApplicationLogSender
  {
    private readonly ILogger _logger;
    private readonly ApplicationLogProvider _applicationLogProvider;
    private readonly DirectLogSending _directLogSending;
    private readonly LogSenderOptions _options;

    public ApplicationLogSender(ApplicationLogProvider administratorLogProvider, ILogger logger, DirectLogSending directLogSending, LogSenderOptions options)
    {
      _applicationLogProvider = administratorLogProvider;
      _logger = logger;
      _directLogSending = directLogSending;
      _options = options;
    }

    public Task SendLogs()
    {
      IList<string> files = _applicationLogProvider.GetApplicationLogs();

      // The session id is empty, so the upload carries no user session under the "ib24session"
      // cookie key.
      LogSender.LogSenderParam logSenderParams = new LogSender.LogSenderParam
      {
        CookieKey = "ib24session", SessionId = string.Empty, LogCollectorAddress = _options.LogSenderUri
      };

      // The task is returned without being awaited, so any upload failure surfaces where the
      // caller awaits it.
      return _directLogSending.SendLogs(string.Empty, string.Empty, logSenderParams, files);
    }

  }
}
