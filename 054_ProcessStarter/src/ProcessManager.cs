/*
 * Launches external programs with no window, logging each launch through NLog. One method starts a
 * program and returns at once; the other waits up to a timeout and returns the exit code, or null
 * if the program is still running.
 */
using NLog;
using System.Diagnostics;

namespace ProcessStarter
{
    public class ProcessManager
    {
        private readonly ILogger _logger;

        public ProcessManager(ILogger logger)
        {
            _logger = logger;
        }

        public void StartProcess(string filePath, string arguments = "")
        {
            _logger.Info("{message} {filePath} {arguments}", "Starting process", filePath, arguments);

            // Disposing the Process object releases only the local handle; the started program
            // keeps running after the using block ends.
            using (var process = new Process())
            {
                process.StartInfo = new ProcessStartInfo
                {
                    FileName = filePath,
                    Arguments = arguments,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden
                };

                process.Start();
            }
        }

        public int? StartProcessAndWait(string filePath, int timeoutMs, string arguments = "")
        {
            _logger.Info("{message} {filePath} {arguments}", "Starting process and waiting", filePath, arguments);

            using (var process = new Process())
            {
                process.StartInfo = new ProcessStartInfo
                {
                    FileName = filePath,
                    Arguments = arguments,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden
                };

                process.Start();

                // WaitForExit returns false on timeout and leaves the program running, so with
                // timeoutMs 5000 and a ten-second job this method returns null after five seconds.
                if (process.WaitForExit(timeoutMs))
                {
                    return process.ExitCode;
                }

                _logger.Warn("{message} {filePath} {timeoutMs}", "Process did not exit within timeout", filePath, timeoutMs);
                return null;
            }
        }
    }
}
