/*
 * Returns the updater's logs as a list of strings.
 */
using System.Collections.Generic;

namespace Communication.LogSender.LogFileProviding
{
    public interface IUpdaterLogProvider
    {
        IList<string> GetUpdaterLogs();
    }
}
