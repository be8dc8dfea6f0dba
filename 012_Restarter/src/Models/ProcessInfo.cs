/*
 * Immutable pair of a service's process id, null when none was found, and its executable path.
 */
namespace Restarter.Models
{
    public class ProcessInfo
    {
        public ProcessInfo(int? processId, string executablePath)
        {
            ProcessId = processId;
            ExecutablePath = executablePath;
        }

        public int? ProcessId { get; }
        public string ExecutablePath { get; }
    }
}
