/*
 * Gathers the user's log files and the application log files into one list and uploads them
 * through DirectLogSending to the configured collector. The upload is tied to the user's current
 * local session id. SendLogs builds the combined list of paths, and SendFiles attaches the session
 * and collector address.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Communication;
using Communication.LogSending;
using NLog;

namespace Helpers
{
  public class UserLogSender
  {
    private readonly IUserSessionMaintainer _maintaineer;
    private readonly UserLogProvider _userLogProvider;
    private readonly ApplicationLogProvider _applicationLogProvider;
    private readonly ILogger _logger;
    private readonly DirectLogSending _directLogSending;
    private readonly LogSenderOptions _options;

    public UserLogSender(IUserSessionMaintainer maintaineer,
      UserLogProvider userLogProvider,
      ApplicationLogProvider administratorLogProvider,
      ILogger logger,
      DirectLogSending directLogSending,
      LogSenderOptions options
    )
    {
      _maintaineer = maintaineer;
      _userLogProvider = userLogProvider;
      _applicationLogProvider = administratorLogProvider;
      _logger = logger;
      _directLogSending = directLogSending;
      _options = options;
    }

    public Task SendLogs()
    {
      IList<string> userFiles = _userLogProvider.GetUserLogs();
      IList<string> administratorFiles = _applicationLogProvider.GetApplicationLogs();
      // Union drops duplicate paths, so a file listed by both providers is sent once, with user
      // files first.
      List<string> files = userFiles.Union(administratorFiles).ToList();

      return SendFiles(files);
    }

    private Task SendFiles(IList<string> filePaths)
    {

      // The session id is read from the maintainer at send time, so the upload carries whatever
      // session is current at that moment.
      LogSender.LogSenderParam logSendParams = new LogSender.LogSenderParam
      {
        CookieKey = "ib24session",
        SessionId = _maintaineer.LocalSessionId,
        LogCollectorAddress = _options.LogSenderUri
      };

      // The task is returned without being awaited, so any failure surfaces to the caller of
      // SendLogs.
      return _directLogSending.SendLogs(string.Empty, string.Empty, logSendParams, filePaths);
    }



  }
}
