/*
 * Writes one log line per call: at trace level, with the client token or the user's account hash
 * and id added, when trace is enabled, and otherwise at info level with only the message and
 * login.
 */
namespace AuthServices.Services.Helpers
{
  using global::Helpers.Logging;

  using Profiles.Interfaces;

  public static class LogHelper
  {
    /// <summary>
    /// The client token reaches the log only when trace is enabled.
    /// </summary>
    public static void LogMessage(string message, string clientToken)
    {
      if (IbardLogManager.ApplicationWideLogger.IsTraceEnabled)
      {
        IbardLogManager.ApplicationWideLogger.Trace("{message} {clientToken}", message, clientToken);
      }
      else
      {
        IbardLogManager.ApplicationWideLogger.Info("{message}", message);
      }
    }

    public static void LogAuthorization(IAuthCredentials user, string message)
    {
      if (IbardLogManager.ApplicationWideLogger.IsTraceEnabled)
      {
        IbardLogManager.ApplicationWideLogger.Trace("{message} {login} {accountHash} {accountId}", message, user.Login, user.AccountHash, user.AccountId);
      }
      else
      {
        IbardLogManager.ApplicationWideLogger.Info("{message} {login}", message, user.Login);
      }
    }
  }
}
