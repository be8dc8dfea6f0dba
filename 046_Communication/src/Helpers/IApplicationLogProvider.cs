using System.Collections.Generic;

namespace Helpers
{
  /// <summary>
  /// Returns the application's logs as a list of strings.
  /// </summary>
  public interface IApplicationLogProvider
  {
    IList<string> GetApplicationLogs();
  }
}
