using System.Collections.Generic;

namespace Helpers
{
    /// <summary>
    /// Returns the client's logs as a list of strings.
    /// </summary>
    public interface IClientLogProvider
    {
        IList<string> GetClientLogs();
    }
}
