/*
 * Finds the process listening on a port by running netstat through cmd and parsing its text, then
 * kills it only when its process name matches the expected service name. Lookup failures yield -1,
 * which makes the termination step fail and log instead of killing anything.
 */
using System;
using System.Linq;

using Helpers.Logging;

using System.Diagnostics;

namespace Sandbox2.Helpers
{
    public static class ProcessKiller
    {
        private const string NetstatCommandTemplate = "/c netstat -ano | findstr :{0}";
        private const string ListeningState = "LISTENING";
        private const string CommandLineExe = "cmd.exe";

        public static void KillProcess(int portToCheck)
        {
            AppLoggerWrapper.Info($"Killing process, port: {portToCheck}");
            // processId stays -1 when netstat fails or finds no listening line.
            GetProcessIdUsingPort(portToCheck, out int processId);
            TerminateProcess(processId, portToCheck);
        }

        private static void GetProcessIdUsingPort(int port, out int processId)
        {
            processId = -1;

            try
            {
                string output = RunNetstatCommand(port);
                processId = ExtractPidFromNetstatOutput(output, port);
            }
            catch (Exception ex)
            {
                AppLoggerWrapper.Error($"Failed to retrieve process ID, port: {port}", ex);
            }
        }

        private static string RunNetstatCommand(int port)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = CommandLineExe,
                Arguments = string.Format(NetstatCommandTemplate, port),
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            using (Process process = Process.Start(startInfo))
            {
                // Reads all output before the process is disposed; an empty or null result makes
                // the parser return -1.
                return process?.StandardOutput.ReadToEnd();
            }
        }

        private static int ExtractPidFromNetstatOutput(string output, int port)
        {
            if (string.IsNullOrEmpty(output))
                return -1;

            string[] lines = output.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string line in lines)
            {
                // Keeps only lines naming the port in LISTENING state, skipping established or
                // waiting connections.
                if (!line.Contains($":{port}") || !line.Contains(ListeningState))
                    continue;

                string[] columns = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                if (columns.Length > 4)
                {
                    return int.Parse(columns.Last());
                }
            }

            return -1;
        }

        private static void TerminateProcess(int processId, int portToCheck)
        {
            try
            {
                // For -1 or an exited process this throws, which the catch below logs.
                Process process = Process.GetProcessById(processId);
                // Any other owner of the port is left running and only logged.
                if (process.ProcessName.Equals("IBARDService"))
                {
                    process.Kill();
                    // Waits until the process is gone so the port is released before the next
                    // retry checks it.
                    process.WaitForExit();
                    AppLoggerWrapper.Info($"Process using port was terminated, port: {portToCheck} processId: {processId}");
                }
                else
                {
                    AppLoggerWrapper.Warn($"Process using port was found, but not equals service name, port: {portToCheck} processId: {processId} service name: {"IBARDService"} process name: {process.ProcessName}");
                }
            }
            catch (Exception ex)
            {
                AppLoggerWrapper.Error($"Failed to terminate process, port: {portToCheck} processId: {processId} service name: {"IBARDService"}", ex);
            }
        }
    }
}
