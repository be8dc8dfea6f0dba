/*
 * Runs an external program without a window and returns its captured standard output after it
 * exits.
 */
using System.Diagnostics;

namespace ApiErp
{
    static class CmdHelper
    {
        public static string RunProces(string processName, string arguments)
        {
            var process = Process.Start(new ProcessStartInfo(processName, arguments)
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            });

            string output = "";
            // Reading before waiting keeps a full pipe from blocking the child; a null process
            // returns empty.
            while(process != null && !process.StandardOutput.EndOfStream) 
            {
                output = process.StandardOutput.ReadToEnd();
            }

            process?.WaitForExit();
            
            return output;
        }
    }
}
