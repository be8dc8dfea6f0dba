/*
 * Resolves a path under the Resources/6.0.0 folder next to the application's base directory and
 * launches it. RunAgentService starts that file directly and blocks until it exits, while
 * RunAgentClient hands it to the open command and returns at once. Both write any exception to the
 * console instead of throwing.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Launcher
{
    public class Runner
    {
        public Runner()
        {
        }

        public void RunAgentService(string path)
        {
            try
            {
                using Process p =
                    Process.Start(
                        Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../Resources/6.0.0/", path)));
                // Blocks the caller until the started process ends.
                p.WaitForExit();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        public void RunAgentClient(string path)
        {
            try
            {
                var cmdWithParameters = $"{Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../Resources/6.0.0/", path))}";
                var startTerminal = "open " + cmdWithParameters;
                Console.WriteLine(startTerminal);
                var proc = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = "open",
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                    },
                };
                // ArgumentList passes the whole path as one argument, so spaces need no quoting.
                proc.StartInfo.ArgumentList.Add(cmdWithParameters);
                // Returns right after launching, without waiting for open to finish.
                proc.Start();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
    }
}
