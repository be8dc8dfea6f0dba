/*
 * Starts a process with no window, reads all of its standard output, and waits for it to exit
 * before returning that output as one string.
 */
using System.Diagnostics;

namespace Helpers
{
	public static class CmdHelper
	{
        public static string RunProces(string processName, string arguments)
		{
			var psi = new ProcessStartInfo(processName, arguments);
			psi.RedirectStandardOutput = true;
			psi.UseShellExecute = false;
			psi.CreateNoWindow = true;

			Process process = Process.Start(psi);

			// The result stays empty when Process.Start returns null or the process writes
			// nothing.
			var result = "";
			while (process!= null && !process.StandardOutput.EndOfStream)
				result = process.StandardOutput.ReadToEnd();
			process?.WaitForExit();

			return result;
		}
	}
}
