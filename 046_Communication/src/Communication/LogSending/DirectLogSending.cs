/*
 * Logs the collector address and file paths at trace level, then hands the files to a LogSender
 * built from the given parameters.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NLog;

namespace Communication.LogSending
{
  public class DirectLogSending
  {
    private readonly ILogger _logger;

    public DirectLogSending(ILogger logger)
    {
      _logger = logger;
    }

    public Task SendLogs(string userMessage, string applicationContext, global::LogSender.LogSenderParam logSendParams, IList<string> logFilesPaths)
    {
      global::LogSender.LogSender logSender = new global::LogSender.LogSender(logSendParams);
      _logger.Trace("{message} {logPaths} {logServiceAddress}", "sending logs", logFilesPaths, logSendParams.LogCollectorAddress);
      // Passes empty strings for the first two arguments and the fixed path "/public/logs", and
      // returns the sender's task without awaiting it.
      return logSender.SendLogs("", "", logFilesPaths, "/public/logs");

    }
  }
}
