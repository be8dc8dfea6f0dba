using System.Collections.Generic;

namespace Helpers
{
  /// <summary>
  /// Returns logs for the given list of paths.
  /// </summary>
  public interface IExternalLogProvider
  {
    IList<string> GetLogs(IList<string> paths);
  }
}
