using System.Collections.Generic;

namespace Helpers
{
    /// <summary>
    /// Returns the user's logs as a list of strings.
    /// </summary>
    public interface IUserLogProvider
    {
        IList<string> GetUserLogs();
    }
}
